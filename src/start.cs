/*
 * Runs the game's screens through the static pos and npos fields: pos picks the mode (0 menu, 1
 * running, 2 results) and npos records which one-time setup has already run. In pos 0 with npos 0,
 * Update resets the score, camera, characters and UI, then sets npos to 100 so the reset runs only
 * once. tapf then moves to the running state, and the next Update does its setup once and sets
 * npos to 99. When pos and npos are both 2, Update shows the results and saves them, and homef
 * returns to the menu. gesturedetection2 reads pos, npos and speed, and its p is reset here.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
[System.Serializable]
public class start : MonoBehaviour {
	[System.NonSerialized]
	public static int pos;

	[System.NonSerialized]
	public static int t;

	[System.NonSerialized]
	public static int npos;
	[System.NonSerialized]
	public static int speed;
	[System.NonSerialized]
	public static int cy;
	[System.NonSerialized]
	public static int coinno;
	public GameObject board;
	public GameObject scoreb;
	public Text coinv;
	public Text scorev;
	public Text highscore;
	public Text tcoin;
	public Text highscoret;
	public Text tcoint;
	public GameObject home;
	public GameObject tap;
	public GameObject pause;
	public GameObject play;
	public GameObject nhs;
	public GameObject tapper;
	public float hs;
	public Transform eric;
	public Transform eric1;
	public Transform cam;
	[System.NonSerialized]
	public static int i;
	public int f;
	public int c;
	public int n;
	public int sn;
	public int sc;
	public AudioClip go;
	public virtual void Start () {
		f = 0;
		i = 0;
		npos = 0;
		pos = 0;
	}
	/// <summary>
	/// Acts only once the menu reset has left npos at 100, so a tap before that or during a run
	/// does nothing.
	/// </summary>
	public virtual void tapf () {
		if (npos == 100) {
			npos = 1;
			pos =1;

		}

	}
	/// <summary>
	/// Acts only from the results screen (npos 98); setting both fields to 0 makes the next Update
	/// run the menu reset again.
	/// </summary>
	public virtual void homef () {
		if (npos == 98) {
			npos = 0;
			pos = 0;
		}
	}
	public virtual void rate () {
		Debug.Log("LL");
		Application.OpenURL("market://details?id=com.example.dinorunner");
	}
	/// <summary>
	/// With Time.timeScale at 0, Time.deltaTime is 0, so the forward Translate in Update stops
	/// moving.
	/// </summary>
	public virtual void pausef () {
		pause.gameObject.active = false;
		play.gameObject.active = true;
		Time.timeScale = 0;
	}
	public virtual void playf () {
		pause.gameObject.active = true;
		play.gameObject.active = false;
		Time.timeScale = 1;
	}
	/// <summary>
	/// WaitForSeconds counts scaled time, so a pause during these three seconds delays hiding
	/// tapper.
	/// </summary>
	public virtual IEnumerator tapp () {
		yield return new WaitForSeconds (3);
		tapper.gameObject.active = false;
	}
	public virtual void Update () {
		if (pos == 1) {
			if (npos == 1) {
				tapper.gameObject.active = true;
				StartCoroutine(tapp());
			cam.transform.localPosition = new Vector3(0,5,-6);
			cam.transform.localRotation = Quaternion.Euler(25,0,0);
			eric.transform.GetComponent<Animation>().CrossFade("Allosaurus_Run");
			eric1.transform.GetComponent<Animation>().CrossFade("Allosaurus_Run");
			board.gameObject.active = false;
			scoreb.gameObject.active = true;
			npos = 99;
		}
			// Speed goes up by one for every 400 units of z travelled, while it is below 40. From
			// z 20 at speed 20, n becomes 1 at z 400 and speed becomes 21.
			n = (int)((this.transform.position.z)/400);
			if (n > c && speed < 40) {
				c = n;
				speed += 1;
			}
			// The score is z/20 truncated, so z 430 gives 21. Only a rise updates the text and hs.
			sn = (int)((this.transform.position.z)/20);
			if (sn > sc) {
				sc = sn;
				scorev.text = "Score : "+sc;
				hs = sc;
			}
			this.transform.Translate(Vector3.forward * Time.deltaTime * speed);
		} else if (pos == 0) {
			if (npos == 0) {
				f += 1;
				if (f%3==0 && f<30) {
					i = 0;
				}
				GetComponent<AudioSource>().PlayOneShot(go);
				cam.transform.localPosition = new Vector3(0,1.5f,3);
				cam.transform.localRotation = Quaternion.Euler(6,180,0);
				gesturedetection2.p = 0;
				c = 0;
				sc = 0;
				coinno = 0;
				npos = 100;
				eric1.transform.localPosition = new Vector3(1.5f,0,0);
				eric.transform.localPosition = new Vector3(-1.5f,0,0);
			eric.transform.GetComponent<Animation>().CrossFade("Allosaurus_IdleAggressive");
			eric.transform.GetComponent<Animation>().CrossFadeQueued("Allosaurus_Idle");
			eric1.transform.GetComponent<Animation>().CrossFade("Allosaurus_Idle");
			this.transform.position = new Vector3(0,0,20);
			highscore.text = ""+PlayerPrefs.GetInt("Ghs",0);
			tcoin.text = ""+PlayerPrefs.GetInt("tc",0);
			highscoret.text = "HighScore";
			tcoint.text = "Total Meat";
			scorev.text = "Score : 0";
			coinv.text = "Meat : 0";
			board.gameObject.active = true;
			pause.gameObject.active = true;
			play.gameObject.active = false;
			tap.gameObject.active = true;
			home.gameObject.active = false;
			nhs.active = false;
			scoreb.gameObject.active = false;
			tapper.gameObject.active = false;
			speed = 20;
		}
	} else if (pos == 2 && npos == 2) {
		board.gameObject.active = true;
		tap.gameObject.active = false;
		home.gameObject.active = true;
		scoreb.gameObject.active = false;
		highscoret.text = "  Score";
		tcoint.text =    "   Meat";
		highscore.text = ""+hs;
		tcoin.text = ""+coinno;
		// Ghs is overwritten only when this run's hs beats it. tc adds this run's coinno on top of
		// the stored total.
		if (PlayerPrefs.GetInt("Ghs",0) < hs) {
			nhs.active = true;
			PlayerPrefs.SetInt("Ghs",(int)hs);
		}
		PlayerPrefs.SetInt("tc",PlayerPrefs.GetInt("tc",0) + coinno);
		// Moving npos off 2 stops the next frame from saving again and adding coinno to tc twice.
		npos = 98;
	}
}
}
