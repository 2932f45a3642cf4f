using UnityEngine;

public class PLCursor : MonoBehaviour
{
	// Token: 0x06000AD4 RID: 2772 RVA: 0x0005BC69 File Offset: 0x00059E69
	private void Start()
	{
		this.rectTransform = base.GetComponent<RectTransform>();
	}

	// Token: 0x06000AD5 RID: 2773 RVA: 0x0005BC78 File Offset: 0x00059E78
	private void Update()
	{
		// Input.mousePosition starts at the bottom-left corner while the local position is taken
		// from the screen center; on 1920x1080 the mouse at (960,540) maps to (0,0).
		this.rectTransform.localPosition = Input.mousePosition - new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
	}

	// Token: 0x04000DA2 RID: 3490
	private RectTransform rectTransform;
}
