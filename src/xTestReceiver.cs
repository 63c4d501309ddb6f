/*
 * Logs each message it receives, such as those sent with SendMessage, to the Unity console. The
 * typed variants also log the string, int, float or ID they are given.
 */
using System;
using UnityEngine;

[Serializable]
public class xTestReceiver : MonoBehaviour
{
	public xTestReceiver()
	{
	}

	public virtual void Receive()
	{
		Debug.Log("I have just received message from your object");
	}

	public virtual void ReceiveString(string s)
	{
		Debug.Log("I have just received String message from your object");
		// The tab indents the payload under the line before it.
		Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("\t and it says: ", s));
	}

	public virtual void ReceiveInt(int i)
	{
		Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("I have just received int <", i), "> from your object"));
	}

	public virtual void ReceiveFloat(float f)
	{
		Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("I have just received float <", f), "> from your object"));
	}

	public virtual void ReceiveID(int id)
	{
		Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("I have just received message from your object ID=", id));
	}
}
