using UnityEngine;
using UnityEngine.UI;

public class StartMission : MonoBehaviour
{

	// Start is called before the first frame update

	public string missionText;
	public int missionNumb;

	void Start()
	{

	}

	private void OnTriggerEnter(Collider other)
	{
		// Only a collider tagged Player opens the briefing; others entering are ignored.
		if (other.CompareTag("Player"))
		{
			GameManager.instance.ActiveMissionDailog(missionNumb, missionText);
		}
	}
}
