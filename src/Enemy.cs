using UnityEngine;

public class Enemy : MonoBehaviour {

    public ControlCam controlCam;//обращение к к-ву камеры в активном состоянии
    public AudioClip scream;
    public float speedMove;
    public float botspeed;
    private CharacterController controller;
    private string hitName;
    private float distanceP;
    private bool move;
	private bool gOver;

	void Start () {
		gOver = false;
		move = true;
        controller = GetComponent<CharacterController>();
	
	}

	// Between nights: back to the state that Start gives.
	public void replay () {
		Start ();
	}
	
	// Update is called once per frame
	void Update () {
		if (controlCam.gameMode != 10) {
			hitName = "Camera";//задание переменной имени каждого кадра для перезаписи
			RaycastHit[] hits;//отслеживание стен и камер для функционирования
			Vector3 direction = controlCam.cam [controlCam.activCam].transform.position - transform.position;
			float distance = direction.magnitude;
			hits = Physics.RaycastAll (transform.position, direction, distance);
			for (int i = 0; i < hits.Length; i++) {
				if (hits [i].collider.name != "Camera") {
					hitName = hits [i].collider.name;
				}
			}
             if(hitName != "Camera" && move)
            {
                controller.Move(transform.forward * controlCam.gameMode * speedMove * Time.deltaTime);//задание вектора скорости с учетом режима
                GetComponent<AudioSource>().volume = 1f;

            }
                else
            {
                GetComponent<AudioSource>().volume = 0f;
            }
            direction = controlCam.cam[0].transform.position - transform.position;//отслеживания телефона по р-ю
            distance = direction.magnitude;
			// If the distance to cam[0] grew by more than one unit since the last frame, the enemy
			// turns to a random heading.
			if (distance >  distanceP + 1) {
				transform.eulerAngles = new Vector3 (transform.eulerAngles.x, Random.Range (0f, 360f), transform.eulerAngles.z);
			}
			distanceP = distance;
			// On a catch the enemy is placed at a fixed pose and screams, and the view is forced
			// to cam[0]. gameMode 10 and timer 0 start ControlCam's 200-step lose countdown.
			if (gOver) {//поймал
				transform.position = new Vector3 (-1.4f, 1.5f, 3.7f);
				transform.eulerAngles = new Vector3 (20f, -90, 335);
				GetComponent<AudioSource> ().Stop ();
				GetComponent<AudioSource> ().volume = 1;
				GetComponent<AudioSource> ().PlayOneShot (scream);
				controlCam.activCam = 0;
				for (int i = 0; i < controlCam.cam.Length; i++) {
					if (i == 0) {
						controlCam.cam [i].SetActive (true);
					} else {
						controlCam.cam [i].SetActive (false);
					}
				}
				controlCam.gameMode = 10;
				controlCam.timer = 0;
			}
		}
	}
	void OnTriggerStay(Collider other){
		if (controlCam.gameMode != 10) {
			if (other.name == "gameover") {
				gOver = true;
			}
			move = true;
			// An enemy inside "roomN" freezes while camera N is active. Only rooms 1 to 5 are
			// checked.
			for (int i = 1; i < 6; i++) {//на каждой камере своя комната
				if (other.name == "room" + i && controlCam.activCam == i) {
					move = false;
					Debug.Log ("" + i + "_" + controlCam.activCam);
				}
			}
			if (other.name == "Camera" && !GetComponent<AudioSource>().isPlaying) {
				GetComponent<AudioSource> ().Play ();
			}
			// hitName still holds the result of the last Update raycast.
			if (other.name == "room" && hitName != "Camera") {//в комнатах смена вектора
			    transform.eulerAngles = new Vector3 (transform.eulerAngles.x, Random.Range (0f, 360f), transform.eulerAngles.z);
			}
		}
	}

	void OnTriggerExit(Collider other){
		if (controlCam.gameMode != 10) {
			if (other.name == "Camera" && GetComponent<AudioSource>().isPlaying) {
				GetComponent<AudioSource> ().Stop ();
			}
		}
	}


}
