/*
 * Shows a radial command picker over the pawn the player is looking at, and queues the picked
 * command on that pawn's controller. Update turns view-axis input into a clamped offset and picks
 * one of four directions from it. OnGUI draws the primary commands while the left button is held
 * and the secondary commands while the right button is held. On release it adds the command at the
 * current selection. DrawCommands turns the selection ring toward the offset and eases each card's
 * size, and the sizes drop back to zero whenever no button is held or released.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PLCommandHUD : MonoBehaviour
{
	public PLGame MyGame;
	private Texture2D CommandCircle;
	/// <summary>
	/// Accumulated view-axis offset, kept in [-8, 8] by Update. It is never reset here, so the last
	/// direction stays selected until input moves it.
	/// </summary>
	private float mouseX;
	private float mouseY;
	/// <summary>
	/// Index 0 is right, 1 up, 2 left and 3 down. It indexes both the command list and CardScales.
	/// </summary>
	public int currentSelection;
	/// <summary>
	/// Frame in which a command was last added. It starts at -1 so the first release always counts.
	/// </summary>
	private int lastCommandFrame = -1;
	/// <summary>
	/// Draw scale for each card, eased on every draw; one slot per direction.
	/// </summary>
	private float[] CardScales = new float[4];

	private void Start()
	{
		CommandCircle = (Texture2D)Resources.Load("command_cards/command_selection");
	}

	private void Update()
	{
		mouseX += PLInput.Instance.GetAxis(PLInput.EInputActionName.view_x) * 3f;
		mouseY += PLInput.Instance.GetAxis(PLInput.EInputActionName.view_y) * 3f;
		mouseX = Mathf.Clamp(mouseX, -8f, 8f);
		mouseY = Mathf.Clamp(mouseY, -8f, 8f);
		// While both axes are within 0.2, the selection is left as it is. Example: a view_x of 0.5
		// in one frame gives mouseX 1.5, which beats an |mouseY| of 0, so the selection becomes 0.
		if (Mathf.Abs(mouseX) > 0.2f || Mathf.Abs(mouseY) > 0.2f)
		{
			// The larger axis wins, and a tie goes to the vertical branch.
			if (Mathf.Abs(mouseX) > Mathf.Abs(mouseY))
			{
				if (mouseX > 0f)
				{
					currentSelection = 0;
				}
				else if (mouseX < 0f)
				{
					currentSelection = 2;
				}
			}
			else if (mouseY < 0f)
			{
				currentSelection = 3;
			}
			else if (mouseY > 0f)
			{
				currentSelection = 1;
			}
		}
	}

	private void OnGUI()
	{
		if (MyGame.LookingAtPawn != null && Input.GetMouseButton(0))
		{
			DrawCommands(MyGame.LookingAtPawn.MyController.GetPrimaryCommands());
		}
		else if (MyGame.LookingAtPawn != null && Input.GetMouseButton(1))
		{
			DrawCommands(MyGame.LookingAtPawn.MyController.GetSecondaryCommands());
		}
		else if (MyGame.LookingAtPawn != null && Input.GetMouseButtonUp(0))
		{
			// OnGUI can run more than once per frame, and GetMouseButtonUp stays true for that
			// whole frame, so this check adds the command only once.
			if (lastCommandFrame != Time.frameCount)
			{
				lastCommandFrame = Time.frameCount;
				MyGame.LookingAtPawn.MyController.AddCommand(MyGame.LookingAtPawn.MyController.GetPrimaryCommands()[currentSelection]);
			}
		}
		else if (MyGame.LookingAtPawn != null && Input.GetMouseButtonUp(1))
		{
			if (lastCommandFrame != Time.frameCount)
			{
				lastCommandFrame = Time.frameCount;
				MyGame.LookingAtPawn.MyController.AddCommand(MyGame.LookingAtPawn.MyController.GetSecondaryCommands()[currentSelection]);
			}
		}
		else
		{
			// Reached when no pawn is looked at or no button is held or released. Zeroing the
			// scales makes the cards grow from nothing the next time the picker opens.
			MyGame.IsCommandHUDActive = false;
			CardScales[0] = 0f;
			CardScales[1] = 0f;
			CardScales[2] = 0f;
			CardScales[3] = 0f;
		}
	}

	private void DrawCommands(List<PLCommand> Commands)
	{
		MyGame.IsCommandHUDActive = true;
		Vector2 screenCenter = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
		// Degrees from the offset. Because x and y are swapped in Atan2, the angle is measured
		// from the +mouseY direction.
		float angle = Mathf.Atan2(mouseX, mouseY) * 57.29578f;
		float circleSize = 120f;
		Rect circleRect = new Rect(screenCenter.x - circleSize * 0.5f, screenCenter.y - circleSize * 0.5f, circleSize, circleSize);
		Matrix4x4 oldMatrix = GUI.matrix;
		GUIUtility.RotateAroundPivot(angle, circleRect.center);
		GUI.DrawTexture(circleRect, CommandCircle);
		// The rotation is undone before the cards are drawn, so only the ring turns.
		GUI.matrix = oldMatrix;
		int count = Commands.Count;
		for (int i = 0; i < count; i++)
		{
			// Card i sits at 2πi/count around the centre, and the sine is negated because GUI y
			// grows downward. With four cards this gives 0 right, 1 up, 2 left and 3 down, the
			// same order Update uses.
			float cardAngle = (float)Math.PI * 2f * (i / (float)count);
			Vector2 direction = new Vector2(Mathf.Cos(cardAngle), 0f - Mathf.Sin(cardAngle));
			Vector2 cardPos = screenCenter + direction * 80f;
			float targetScale = 1f;
			GUI.color = Color.white;
			if (currentSelection != i)
			{
				GUI.color = new Color(0.5f, 0.5f, 0.5f, 0.8f);
				targetScale = 0.6f;
			}
			// Eases toward 1 when selected and 0.6 otherwise. At a deltaTime of 0.02 the step is
			// 0.1 of the gap, so from 0 a selected card reaches 0.1.
			CardScales[i] = Mathf.Lerp(CardScales[i], targetScale, Time.deltaTime * 5f);
			// Shifts each rect so the card extends outward from its anchor point. The right card
			// starts at the point and the left card ends at it. The top card ends above it and the
			// bottom card starts below it. Each card is centred on the other axis.
			switch (i)
			{
			case 0:
				cardPos.y -= Commands[i].CommandCardTex.height * CardScales[i] * 0.5f;
				break;
			case 2:
				cardPos.x -= Commands[i].CommandCardTex.width * CardScales[i];
				cardPos.y -= Commands[i].CommandCardTex.height * CardScales[i] * 0.5f;
				break;
			case 1:
				cardPos.x -= Commands[i].CommandCardTex.width * CardScales[i] * 0.5f;
				cardPos.y -= Commands[i].CommandCardTex.height * CardScales[i];
				break;
			case 3:
				cardPos.x -= Commands[i].CommandCardTex.width * CardScales[i] * 0.5f;
				break;
			}
			GUI.DrawTexture(new Rect(cardPos.x, cardPos.y, Commands[i].CommandCardTex.width * CardScales[i], Commands[i].CommandCardTex.height * CardScales[i]), Commands[i].CommandCardTex);
			GUI.color = Color.white;
		}
	}
}
