// Stand-in for PUN's PunRPC attribute: marks a method that PhotonView.RPC may call by name.
using System;

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}
