using UnityEngine;

/// <summary>
/// One job for the loading screen (PLLoader). It runs once the screen has faded to black: either it
/// loads a scene by level ID, or it calls a custom function with the request's data (a teleport, an
/// interior change, a planet transfer), so the change happens out of sight.
/// </summary>
public class PLLoadRequest
{
	public PLLoadRequest(int inLevelID)
	{
		this.LevelID = inLevelID;
	}

	public PLLoadRequest(CustomRequestExecuteFuntion inFunction, int inData0, int inData1)
	{
		this.CustomFunction = inFunction;
		this.Data0 = inData0;
		this.Data1 = inData1;
	}

	public PLLoadRequest(CustomRequestExecuteFuntion2 inFunction, int inData0, Vector3 inData1)
	{
		this.CustomFunction2 = inFunction;
		this.Data0 = inData0;
		this.Data1_Vector = inData1;
	}

	/// <summary>
	/// Runs the request. A scene load returns its AsyncOperation, which the loader waits for; a
	/// custom function finishes at once and returns null.
	/// </summary>
	public AsyncOperation Execute()
	{
		if (this.CustomFunction != null)
		{
			this.CustomFunction(this.Data0, this.Data1);
			return null;
		}
		if (this.CustomFunction2 != null)
		{
			this.CustomFunction2(this.Data0, this.Data1_Vector);
			return null;
		}
		return Application.LoadLevelAsync(this.LevelID);
	}

	/// <summary>
	/// -1 for a custom-function request.
	/// </summary>
	public int LevelID = -1;

	public CustomRequestExecuteFuntion CustomFunction;

	public CustomRequestExecuteFuntion2 CustomFunction2;

	public int Data0;

	public int Data1;

	public Vector3 Data1_Vector;
}
