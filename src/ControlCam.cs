using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The last cam[] entry is the main view and the second-to-last is the door view. gameMode is the
/// night number, and 10 means caught.
/// </summary>
public class ControlCam: MonoBehaviour {

	
    public AudioClip cam_switch; 
	public GameObject[] enemy;
	public GameObject[] botspawn;
	public Vector3[] enemyPos;
    public GameObject[] cam;
	public GameObject[] spot;
    public Image energy;
    public float deltaEnergy;
	public int activCam;
	public int gameMode;
	public GameObject nextBtn;
	public GameObject Win;
	public GameObject Lose;
	public int timer;
	public Text time;
	private int countlight;
	private int k;
    public GameObject tag;
	public Animation doorRight;
	public Animation doorLeft;
	private bool closeR;
	private bool closeL;
	public GameObject doorR;
	public GameObject doorL;
	private int countdoor;


    void Start () { 
		
		// Start positions are kept so enemies can be put back between nights, so enemyPos needs at
		// least enemy.Length entries.
		for (int i  = 0; i < enemy.Length; i++) {
			enemyPos[i] =enemy[i].transform.position;

		}
		timer = 0;
		// Time stays stopped until StartGame is pressed.
		Time.timeScale = 0;//первый запуск начало игры
		gameMode = 0;
		nextBtn.SetActive (true);
		activCam = cam.Length - 2;

		    }

	// Update is called once per frame
	void Update () {
		if (Time.timeScale > 0) {
			if (energy.fillAmount <= 0) {//энергия кончилась
				Time.timeScale = 0;
				Lose.SetActive (true);//the night is lost without power
				cam [cam.Length - 1].SetActive (true);//resetting to main cam
				for (int i = 0; i < cam.Length; i++) {
					if (i == cam.Length - 1) {
						cam [i].SetActive (true);
					} else {
						cam [i].SetActive (false);
					}
				}
			}
			if (gameMode != 10) {//не поймали
				doorL.SetActive (false);//закрепление дверей
				doorR.SetActive (false);
				// Door models are shown only while the door camera is active.
				if (activCam == cam.Length - 2) {//если дверь показана
					doorL.SetActive (true);
					doorR.SetActive (true);
				}
				countlight = 0;
				for (int i = 0; i < spot.Length; i++) {
					if (spot [i].activeSelf) {
						if (spot [i].GetComponent<Light> ().enabled) {//считать работающие светильники в данной камере
							countlight++;
						}
					}
				}
				// Every 100 frames, energy drops by deltaEnergy per lit light and twice that per
				// closed door, scaled by the night. With 0.01, two lights and night 3, that is
				// 0.06.
				if (Time.frameCount % 100 == 1) {
					energy.fillAmount -= deltaEnergy * countlight * gameMode;//энергия тратиться на свет
				}
				if (Time.frameCount % 100 == 1) {
					energy.fillAmount -= deltaEnergy * countdoor*2f * gameMode;//энергия тратиться на двери
				}
				// timer counts FixedUpdate steps. At 10000 night 5 wins. Earlier nights pause and
				// reset the enemies, setting their speed to the night just finished before
				// StartGame increments it.
				if (timer > 10000) {//время
					if (gameMode == 5) {
						Win.SetActive (true);
						Time.timeScale = 0;
					} else {
						Time.timeScale = 0;

						nextBtn.SetActive (true);
						for (int i = 0; i < enemy.Length; i++) {

							enemy [i].transform.position = enemyPos [i];
							enemy [i].GetComponent<Enemy> ().replay ();
							enemy [i].GetComponent<Enemy> ().botspeed = gameMode; 
							enemy [i].SetActive (false);
							botspawn [i].SetActive (true);
						}
					}
				}
			} else {
				// Enemy resets timer to 0 on a catch, so the lose screen appears 200 steps later.
				if (timer > 200) {//время проигрыша при поимке
					Lose.SetActive (true);
					Time.timeScale = 0;
				}
			}
			// Hours are timer*0.0008 truncated, so each hour lasts 1250 steps and 10000 shows 8am.
			time.text = "" + (int)(timer*0.0008f) + "am";//время в игровой режим
		}
	}

	void FixedUpdate(){//время
			if (Time.timeScale > 0) {
				timer++;
			}
		}

	/// <summary>
	/// Each call advances one night, brings the enemies back, refills energy and returns to the door
	/// camera.
	/// </summary>
	public void StartGame(){//начало новая игра

		gameMode++;
		timer = 0;
		Time.timeScale = 1f;
		nextBtn.SetActive (false);
		for (int i = 0; i < enemy.Length; i++) {//боты возвращаются
			enemy [i].SetActive (true);
			botspawn [i].SetActive (false);
		}
		for (int i = 0; i < cam.Length; i++) {
			if (i == cam.Length - 2) {
				cam [i].SetActive (true);
			} else {
				cam [i].SetActive (false);
			}
		}
        GetComponent<AudioSource>().PlayOneShot(cam_switch);  // Проигрываем звук смены камеры
        activCam = cam.Length - 2;
		energy.fillAmount = 1f;

  }
	public void Cam (int camer) {//карта

		if (energy.fillAmount > 0 && gameMode != 10) {
			for (int i = 0; i < cam.Length; i++) {
				if (i == camer) {
					cam [i].SetActive (true);
				} else {
					cam [i].SetActive (false);
				}
			}
            GetComponent<AudioSource>().PlayOneShot(cam_switch);  // Проигрываем звук смены камеры
            activCam = camer;

			// A switch costs half of deltaEnergy times the night. No switch happens with empty
			// energy or after a catch.
			energy.fillAmount -= gameMode * deltaEnergy / 2f;
		}
	}
		
	/// <summary>
	/// k is the first active camera, or the last index if none is active. spot[] is indexed in step
	/// with cam[].
	/// </summary>
	public void light (){//свет

		for (int i = 0; i < cam.Length; i++) {//определение активной камеры
			k = i;
			if (cam [i].activeSelf) {
				break;
			}
		}
        
        if (spot [k].activeSelf) {
            spot [k].SetActive (false);
		} else {
			spot [k].SetActive(true);
		}
    
	}


	/// <summary>
	/// countdoor counts closed doors, 0 to 2, and drives the drain in Update.
	/// </summary>
	public void openDoorR()
	{//дверь
		if (!closeR) {
			doorRight.Play ("closedoor");
			Debug.LogError ("here");
			closeR = !closeR;
			countdoor++;
		} else {
			doorRight.Play ("opendoor");
			closeR = !closeR;
			countdoor--;
		}
	}

	public void openDoorL()
	{
		if (!closeL) {
			doorLeft.Play ("closedoor");
			closeL = !closeL;
			countdoor++;
		}
		else {
			doorLeft.Play ("opendoor");
			closeL = !closeL;
			countdoor--;
		}
	}
}
