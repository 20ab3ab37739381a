using UnityEngine;
using System.Collections;

[System.Serializable]
public class gesturedetection2 : MonoBehaviour {

	public float startTime;
	public Vector2 startPos;

	public float minSwipeDist;
	public float maxSwipeTime = 20000;
	public float minSwipeTime;

	public float comfortZoneVerticalSwipe;
	public float comfortZoneHorizontalSwipe;
	public float minSwipeDistance;

	public Transform eric;
	public Transform bigc;
	[System.NonSerialized]
	public static int p;


	public bool moving;
	public AudioClip j;
	public AudioClip s;

	/// <summary>
	/// Three lanes are tracked by p as -1, 0 and 1, and each step moves 3.5 units sideways, so the
	/// guards in Update keep p inside that range. The end point is also pushed forward by one frame
	/// of run speed.
	/// </summary>
	public virtual void updateSwipe ( bool right   ) {

		if (right) {
			p++;
			StartCoroutine(moveObject(transform,transform.position,new Vector3(transform.position.x+3.5f,transform.position.y,transform.position.z+Time.deltaTime*start.speed),0.1f));

		} else {
			p--;
			StartCoroutine(moveObject(transform,transform.position,new Vector3(transform.position.x-3.5f,transform.position.y,transform.position.z+Time.deltaTime*start.speed),0.1f));

		}

	}

	/// <summary>
	/// Moves the transform from startPos to endPos over time seconds by advancing a 0-to-1 lerp
	/// factor each frame. With time 0.1 the rate is 10, so at 60 fps the move takes about six
	/// frames.
	/// </summary>
	public virtual IEnumerator moveObject ( Transform thisTransform ,   Vector3 startPos ,   Vector3 endPos ,   float time   ) {
		float i = 0;

		// This is very useful as if you want to alter the time
		// you want the animation to take, you can do that easily
		float rate = 1/time;

		// As long as i is less than 1
		while (i < 1) {
			// The last step can push i past 1, but Vector3.Lerp clamps it, so the move ends
			// exactly at endPos.
			i+= Time.deltaTime * rate;

			// Here we lerp between our start and end position. Now if we 
			// look at our i value we get (0 to 1). Thats a perfect match
			// for a lerp. So as i goes from 0 to 1 it affects our lerp
			// which then effects what this.transforms position is.
			thisTransform.position = Vector3.Lerp(startPos,endPos,i);

			// Each time the yield is reached update runs then this 
			// returns null and loops, until i = 1.
			yield return null;
		}

	}

	public virtual void Start (   ) {

		// these values are up to you. I've found that 30 and 150 
		// work good for a landscape orientation device. Using small
		// values (like 5 and 10 can make it difficult to swipe up
		// and down or left and right)

		comfortZoneVerticalSwipe = 30;
		comfortZoneHorizontalSwipe = 150;
		setSwipeThresholds();

	}

	public virtual void Update (   ) {
		// While the run is being started, the lane counter is put back to the middle lane.
		if (start.npos == 1) {
			p = 0;
		}
		// Swipes are read only while a run is active, and only from the first touch.
		if (Input.touchCount > 0 && start.pos == 1) {

			Touch touch = Input.touches[0];

			// This gets the current position and determines if the
			// user began a finger press or is in the process of 
			// swiping.

			switch ( touch.phase) {

			case TouchPhase.Began:

				// if the phase is began, then we set some default
				// values.

				startTime = Time.time;

				// keeps track of if the device has been swiped or not
				moving = false;

				// Position records where on the screen the swipe began. 
				// that way we can more acuratly record how far they 
				// actually swiped.
				startPos = touch.position;

				// The moving flag is reset only here, so a touch can fire one action at most;
				// further motion in the same touch is ignored.
				break;

			case TouchPhase.Moved:
				// After the touch has began, the code proceeds to here
				
				// Calculate the swipe distance in terms of pixels
				float swipeDist = (touch.position-startPos).magnitude;

				// A swipe counts as vertical when it drifts less than the vertical comfort zone
				// sideways and covers more than minSwipeDistance in total.
				if(  !(Mathf.Abs(touch.position.x-startPos.x)>=comfortZoneVerticalSwipe)   &&   swipeDist >minSwipeDistance)
					if (   Mathf.Sign(touch.position.y-startPos.y)>0){
						if(!moving) {
							if(start.pos == 1  ||  start.npos == 97  ){
							// A jump cannot start while the jump clip is already playing, and the
							// run clip is queued to follow it.
							if(!eric.transform.GetComponent<Animation>().IsPlaying("Allosaurus_Jump")){			
								moving=true;			
								GetComponent<AudioSource>().PlayOneShot(j);
							eric.GetComponent<Animation>().CrossFade("Allosaurus_Jump");
							eric.GetComponent<Animation>().CrossFadeQueued("Allosaurus_Run");

							
							
						}}}
					    
					}

				if(  !(Mathf.Abs(touch.position.x-startPos.x)>=comfortZoneVerticalSwipe)   &&   swipeDist >minSwipeDistance)
					if (   Mathf.Sign(touch.position.y-startPos.y)<0){
						if(!moving) {
							if(start.pos == 1  ||  start.npos == 97  ){
							if(!eric.transform.GetComponent<Animation>().IsPlaying("Allosaurus_Hit02")){
								moving=true;
								GetComponent<AudioSource>().PlayOneShot(s);
							// The bigc child is put back to its local origin before the slide clip
							// starts.
							bigc.transform.localPosition = new Vector3(0,0,0);
							// The slide clip plays at double speed.
							eric.GetComponent<Animation>()["Allosaurus_Hit02"].speed = 2;
							eric.GetComponent<Animation>().CrossFade("Allosaurus_Hit02");
							eric.GetComponent<Animation>().CrossFadeQueued("Allosaurus_Run");
							
							
						}}}
					
					}

				
				

				// A swipe counts as sideways when it moves more sideways than up or down. A left swipe is
				// allowed only from the middle or right lane (p of 0 or 1).
				if(p>=0)
				if(   !(Mathf.Abs(touch.position.y - startPos.y ) >= comfortZoneHorizontalSwipe )   &&   Mathf.Abs(touch.position.x - startPos.x ) > Mathf.Abs(touch.position.y - startPos.y )   ) {
					if( swipeDist > minSwipeDistance) {
						if (   Mathf.Sign(touch.position.x-startPos.x)<0){
						if(!moving) {
							moving=true;
							updateSwipe(   false   );
						}
					}
				}
					
				}

				// A right swipe is allowed only from the left or middle lane (p of -1 or 0).
				if(p<=0)
				if(   !(Mathf.Abs(touch.position.y - startPos.y ) >= comfortZoneHorizontalSwipe )   &&   Mathf.Abs(touch.position.x - startPos.x ) > Mathf.Abs(touch.position.y - startPos.y )   ) {
					if( swipeDist > minSwipeDistance) {
						if (   Mathf.Sign(touch.position.x-startPos.x)>0){
							if(!moving) {
								moving=true;
								updateSwipe(   true   );
					}
				}
			}
			
		}
				
				break;
			
			}

		}


	}

	/// <summary>
	/// The swipe thresholds, set from Start: a move of 50 px or less is no swipe.
	/// </summary>
	public virtual void setSwipeThresholds (   ) {
		minSwipeDist = 50;
		minSwipeTime = 0;
		minSwipeDistance = 50;
	}

}
