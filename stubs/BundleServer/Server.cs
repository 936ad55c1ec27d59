// Stand-in for the machines' download server (the CDN): serves the bundle files of a folder over HTTP on 127.0.0.1.
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace BundleServer
{
	public static class Server
	{
		static HttpListener listener;

		public static void Start(int port, string folder)
		{
			Stop();
			listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			HttpListener serving = listener;
			new Thread(() => Serve(serving, folder)) { IsBackground = true }.Start();
		}

		public static void Stop()
		{
			if (listener != null)
				listener.Close();
			listener = null;
		}

		static void Serve(HttpListener serving, string folder)
		{
			try
			{
				while (true)
				{
					HttpListenerContext context = serving.GetContext();
					string file = Path.Combine(folder, context.Request.Url.AbsolutePath.TrimStart('/'));
					if (File.Exists(file))
					{
						byte[] body = File.ReadAllBytes(file);
						context.Response.OutputStream.Write(body, 0, body.Length);
					}
					else
						context.Response.StatusCode = 404;
					context.Response.Close();
				}
			}
			catch (HttpListenerException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
		}
	}
}
