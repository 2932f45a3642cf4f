/*
 * Shows a call panel for one elevator: a call button and a horizontal row of floor numbers with
 * dash labels between them. Each frame it lights the one label that matches the elevator's
 * position, moving across the dashes while the car travels, and dims the call button while the car
 * moves. Clicking the button picks the floor closest to the local player's pawn and asks the
 * master client to send the car there. The floor row is built only if MyElevator is set when
 * SetupUI runs.
 */
using UnityEngine;

public class PLUIElevatorCallScreen : PLUIScreen
{
	private UISprite CallElevatorButton;

	private UISprite MyPanel;

	public PLElevator MyElevator;

	/// <summary>
	/// Holds floor and dash labels in screen order, so floor i sits at index i * (numDotsBetween +
	/// 1); Update relies on this order.
	/// </summary>
	private System.Collections.Generic.List<UIWidget> AllFloorLabelWidgets = new System.Collections.Generic.List<UIWidget>();

	private int numDotsBetween;

	protected override void Start()
	{
		base.Start();
		base.ScreenID = 10;
	}

	public override bool UIIsSetup()
	{
		return base.UIIsSetup() && MyPanel != null;
	}

	protected override void SetupUI()
	{
		base.SetupUI();
		MyPanel = CreatePanel("Вызов лифта", Vector3.zero, new Vector2(512f, 512f), UI_White);
		CallElevatorButton = CreateButton("CallElevator", "ВЫЗОВ", new Vector3(166f, -320f), new Vector2(180f, 70f), UI_White, MyPanel.transform);
		if (MyElevator != null)
		{
			// Layout example with 3 floors and 2 dashes: each floor-to-floor step is 15 * 2 + 25 =
			// 55, the row width is 25 + 55 * 2 = 135, and the first label starts at 256 - 67.5 =
			// 188.5, which centres the row on the 512-wide panel.
			int num = MyElevator.FloorList.Length;
			float num2 = 25f;
			float num3 = 15f;
			float num4 = num2;
			float num5 = num3 * numDotsBetween + num2;
			float num6 = num4 + num5 * (num - 1);
			float num7 = 256f - num6 * 0.5f;
			for (int i = 0; i < num; i++)
			{
				if (i != 0)
				{
					for (int j = 0; j < numDotsBetween; j++)
					{
						AllFloorLabelWidgets.Add(CreateLabel("-", new Vector3(num7, -256f), 14, UI_White, MyPanel.transform, UIWidget.Pivot.Center));
						num7 += num3;
					}
				}
				AllFloorLabelWidgets.Add(CreateLabel((i + 1).ToString(), new Vector3(num7, -256f), 28, UI_White, MyPanel.transform, UIWidget.Pivot.Center));
				num7 += num2;
			}
		}
	}

	public override void Update()
	{
		base.Update();
		if (MyElevator != null)
		{
			// The offset from the current floor's world point shows which way the car is heading;
			// the 0.1 dead zone treats a car at rest as on its floor.
			Vector3 vector = MyElevator.transform.position - MyElevator.transform.parent.TransformPoint(MyElevator.FloorList[MyElevator.CurrentFloor]);
			int num = MyElevator.CurrentFloor;
			if (vector.y > 0.1f)
			{
				num = MyElevator.CurrentFloor + 1;
			}
			else if (vector.y < -0.1f)
			{
				num = MyElevator.CurrentFloor - 1;
			}
			num = Mathf.Clamp(num, 0, MyElevator.FloorList.Length - 1);
			int num2 = 0;
			if (num == MyElevator.CurrentFloor)
			{
				num2 = num * (numDotsBetween + 1);
			}
			else
			{
				// lhs is the full gap between the two floors and rhs is what is left, so t is the
				// fraction already travelled. For example, with a 10-unit gap and 4 left, t = 0.6;
				// going from floor 0 to floor 1 with 2 dashes gives Lerp(0, 3, 0.6) = 1.8, which
				// rounds to 2, the second dash.
				Vector3 lhs = MyElevator.transform.parent.TransformPoint(MyElevator.FloorList[num]) - MyElevator.transform.parent.TransformPoint(MyElevator.FloorList[MyElevator.CurrentFloor]);
				Vector3 rhs = MyElevator.transform.parent.TransformPoint(MyElevator.FloorList[num]) - MyElevator.transform.position;
				float t = 1f - Mathf.Clamp01(Mathf.Abs(rhs.y) / Mathf.Abs(lhs.y));
				num2 = Mathf.RoundToInt(Mathf.Lerp(MyElevator.CurrentFloor * (numDotsBetween + 1), num * (numDotsBetween + 1), t));
			}
			for (int i = 0; i < AllFloorLabelWidgets.Count; i++)
			{
				if (i == num2)
				{
					AllFloorLabelWidgets[i].alpha = 1f;
				}
				else
				{
					AllFloorLabelWidgets[i].alpha = 0.2f;
				}
			}
			if (MyElevator.isMoving)
			{
				CallElevatorButton.alpha = 0.2f;
			}
			else
			{
				CallElevatorButton.alpha = 1f;
			}
		}
	}

	public override void OnButtonClick(UIWidget inButton)
	{
		// The click sound plays for any button, even when no request is sent.
		PLMusic.PostEvent("play_ingamemenu_ui_click", base.gameObject);
		if (inButton.name == "CallElevator" && MyElevator != null && PLNetworkManager.Instance.MyLocalPawn != null)
		{
			int num = 0;
			float num2 = float.MaxValue;
			for (int i = 0; i < MyElevator.FloorList.Length; i++)
			{
				// Squared distance is enough for finding the smallest distance. The strict
				// comparison keeps the lower floor index on a tie.
				float num3 = Vector3.SqrMagnitude(MyElevator.transform.parent.TransformPoint(MyElevator.FloorList[i]) - PLNetworkManager.Instance.MyLocalPawn.transform.position);
				if (num3 < num2)
				{
					num2 = num3;
					num = i;
				}
			}
			// Only the master client handles the request. This screen sends just the floor index.
			MyElevator.photonView.RPC("MasterClient_RequestFloor", PhotonTargets.MasterClient, num);
		}
	}
}
