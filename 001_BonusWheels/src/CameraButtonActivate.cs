using UnityEngine;
using System;

public class CameraButtonActivate : MonoBehaviour
{
	public CameraOperator cameraOperator;
	public bool state;

	public string operatorToMatchName;

	/// <summary>
	/// If the operator script is attached to an object we did not want to toggle, an event sends a string by which we can match the desired one
	/// </summary>
	public static Action<string> onOperatorActivatorAwake = delegate (string name) { return; };

	void OnClick()
	{
		if ( cameraOperator != null )
		{
			if ( state == true )
			{
				cameraOperator.TurnOn();
			}
			else
			{
				cameraOperator.TurnOff();
			}
		}
		else
		{
			onOperatorActivatorAwake( operatorToMatchName );
		}
	}
}
