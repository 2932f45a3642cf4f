/*
 * Base for menus that stay visible only while something keeps calling Activate. Each call records
 * the frame, IsShowing is true for that frame and the next, and Update hides Visuals once a frame
 * passes without activation.
 */
using UnityEngine;

public class PLUIMenu : MonoBehaviour
{
	public virtual void Activate()
	{
		if (!this.Visuals.activeSelf)
		{
			this.Visuals.SetActive(true);
		}
		this.LastActivateFrame = Time.frameCount;
	}

	public virtual void Start()
	{
		if (this.Visuals.activeSelf)
		{
			this.Visuals.SetActive(false);
		}
	}

	public virtual void Enter()
	{
	}

	public virtual void Exit()
	{
	}

	public virtual bool IsShowing()
	{
		return Time.frameCount - this.LastActivateFrame <= 1;
	}

	protected virtual void Update()
	{
		if (!this.IsShowing() && this.Visuals.activeSelf)
		{
			this.Visuals.SetActive(false);
		}
	}

	public GameObject Visuals;

	protected int LastActivateFrame;
}
