// A screen point that the automated test player taps, in pixels from the bottom left.
public class AutoPilotPosition
{
	public float X;
	public float Y;
}
