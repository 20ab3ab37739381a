using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Carried by the runner: the engine calls OnTriggerEnter when the runner touches a trigger. A meat
/// pickup is counted and hidden; any other trigger during a run ends it.
/// </summary>
[System.Serializable]
public class trigger : MonoBehaviour {
	public Text coinv;
	public virtual void OnTriggerEnter ( Collider other ) {
		if (other.tag == "meat") {
			start.coinno += 1;
			coinv.text = "Meat : "+start.coinno;
			other.gameObject.active = false;
		} else if (start.pos == 1) {
			start.pos = 2;
			start.npos = 2;
		}
	}
}
