/*
 * While turned on, alternates between two objects. Each time the summed frame time exceeds
 * duration, Toggle shows one object and hides the other, starting with img1. TurnOff pauses the
 * timer without resetting it, so the count resumes when the component is turned back on.
 */
using UnityEngine;

public class ImageChanger : MonoBehaviour {
    private bool status = true;

    [SerializeField] private GameObject img1;
    [SerializeField] private GameObject img2;
    [SerializeField] private float duration;

    private bool turnedOn = false;
    private float elaped = 0;

    // Use this for initialization
    void Start () {
    }

    	
	private void Toggle() {
		if(status)
		{
			img1.SetActive(true);
			img2.SetActive(false);
		}
		else
		{
			img1.SetActive(false);
			img2.SetActive(true);
		}

		status = !status;
	}

	public void TurnOn()
	{
		turnedOn = true;
	}

	public void TurnOff()
	{
		turnedOn = false;
	}

	// Update is called once per frame
	void Update () {

		if (turnedOn)
		{
			elaped += Time.deltaTime;
			if(elaped>duration)
			{
				Toggle();
				elaped = 0;
			}
		}
    }
}
