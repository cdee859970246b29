// Stand-in for PUN classic's PhotonView, RPCs and Photon.MonoBehaviour: an RPC reaches the [PunRPC] methods on its GameObject on a later frame.
using System.Reflection;
using UnityEngine;

/// <summary>
/// Marks a method that PhotonView.RPC may call.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Method)]
public class PunRPC : System.Attribute
{
}

/// <summary>
/// Who an RPC goes to.
/// </summary>
public enum PhotonTargets
{
	All,
	Others,
	MasterClient,
	AllBuffered,
	OthersBuffered,
	AllViaServer,
	AllBufferedViaServer
}

/// <summary>
/// A networked object's view. The only client in this process is the local one, so an RPC aimed
/// at it calls the [PunRPC] methods of that name on this GameObject's components.
/// </summary>
public class PhotonView : UnityEngine.MonoBehaviour
{
	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		if (!PhotonNetwork.inRoom)
		{
			Debug.LogWarning("PhotonView.RPC(" + methodName + ") refused: not in a room.");
			return;
		}
		if (target == PhotonTargets.Others || target == PhotonTargets.OthersBuffered || (target == PhotonTargets.MasterClient && !PhotonNetwork.isMasterClient))
		{
			return;
		}
		PhotonServer.Later(() => Call(methodName, parameters));
	}

	void Call(string methodName, object[] parameters)
	{
		if (this == null)
		{
			return;
		}
		int calls = 0;
		foreach (UnityEngine.MonoBehaviour target in GetComponents<UnityEngine.MonoBehaviour>())
		{
			foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (m.Name == methodName && m.IsDefined(typeof(PunRPC), true))
				{
					calls++;
					try
					{
						m.Invoke(target, parameters);
					}
					catch (System.Exception e)
					{
						Host.Report(e);
					}
				}
			}
		}
		if (calls == 0)
		{
			Debug.LogError("PhotonView on " + name + ": no [PunRPC] method " + methodName + ".");
		}
	}
}

namespace Photon
{
	/// <summary>
	/// A MonoBehaviour with its GameObject's PhotonView (added when missing).
	/// </summary>
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView
		{
			get
			{
				PhotonView view = GetComponent<PhotonView>();
				return view != null ? view : gameObject.AddComponent<PhotonView>();
			}
		}
	}
}
