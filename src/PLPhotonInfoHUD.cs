/*
 * Each frame, writes the Photon status to the UILabel on this object. Offline mode is checked
 * first, then connected, then connecting, and otherwise not connected.
 */
using UnityEngine;

public class PLPhotonInfoHUD : MonoBehaviour
{
	private UILabel m_Label;

	private void Start()
	{
		this.m_Label = base.GetComponent<UILabel>();
	}

	private void Update()
	{
		if (this.m_Label != null)
		{
			if (PhotonNetwork.offlineMode)
			{
				this.m_Label.text = "Offline mode enabled";
				return;
			}
			if (PhotonNetwork.connected)
			{
				if (PLXMLOptionsIO.Instance != null && PLXMLOptionsIO.Instance.CurrentOptions != null)
				{
					// Shows the PhotonRegion option, empty if unset, and the current ping. This
					// needs the options to be loaded; otherwise it shows plain "Connected".
					this.m_Label.text = "Connected to region: " + PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("PhotonRegion") + " - " + PhotonNetwork.GetPing().ToString() + " ms";
					return;
				}
				this.m_Label.text = "Connected";
				return;
			}
			else
			{
				if (PhotonNetwork.connecting)
				{
					this.m_Label.text = "Connecting - state " + PhotonNetwork.connectionState.ToString();
					return;
				}
				this.m_Label.text = "Not connected to Photon";
			}
		}
	}
}
