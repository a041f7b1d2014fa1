using UnityEngine;

public class StartTimer : MonoBehaviour {
	
	private bool timerStart;
	public float timer;
	public GameObject TimerTxt;
	public StartTimer StartCollider;
	public GameObject LevelComplete;
	public Player1 player;
	
	void Start () 
	{
		// Stores the current level as reached. It only ever raises the stored value and never
		// writes on the last level.
		if ((PlayerPrefs.GetInt("Level") <= Application.loadedLevel) && (Application.loadedLevel != Application.levelCount - 1))
		{
			PlayerPrefs.SetInt("Level", Application.loadedLevel);	
		}
	}
	
	void OnTriggerExit(Collider other)
	{ 
		if ((other.name == "Player") && (this.gameObject.name == "Start"))// если выходим из зоны с именем Start
		{
			timerStart = true;// то запускаем таймер
		}
		
	
	
		if ((other.name == "Player") && (this.gameObject.name == "Finish"))// если выходим из зоны с именем Finish
		{
			// открываем уровни
			if ((PlayerPrefs.GetInt("Level") <= Application.loadedLevel) && (Application.loadedLevel != Application.levelCount - 1))
			{
				// Unlocks the next level. It is skipped on the last level, which has no next one.
				PlayerPrefs.SetInt("Level", Application.loadedLevel + 1);
				
			}

			player.GameOver = true;
			// Stops the Start zone's timer, because only the object named Start ever sets
			// timerStart.
			StartCollider.timerStart = false;
			LevelComplete.SetActive(true); // включаем канвас о победе
			// Reparents the timer text into the completion canvas so the final time shows there.
			TimerTxt.transform.parent = LevelComplete.transform;

			if (Application.loadedLevel == Application.levelCount - 1)// если уровень последний
			{
				TimerTxt.transform.localPosition = new Vector3(-1.66f, 1.03f, -0.14f);
			}
			else
			{
				TimerTxt.transform.localPosition = new Vector3(-1.4f, 0.36f, -0.14f);// перемещаем таймер в канвас о победе
			}
			TimerTxt.transform.eulerAngles = new Vector3(0,0,0);
		}
	}
	
	void Update()
	{
		if (timerStart)
		{
			timer += Time.deltaTime;
			// Shows whole minutes and the remaining seconds, e.g. 125 s reads "2 min 5 sec".
			TimerTxt.GetComponent<TextMesh>().text = (int)timer / 60 + " min " + ((int)timer - ((int)timer / 60) * 60) + " sec";
			player.EndTimer = (int)timer;
			// выводим время в таймер
		}
	}
}
