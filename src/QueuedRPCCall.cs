/*
 * Plain data for one RPC call: its method name, the Photon target set and the parameters in order.
 */
using System.Collections.Generic;
using Photon;

public class QueuedRPCCall
{
	public string Name;

	public PhotonTargets Target;

	public List<object> Parameters;
}
