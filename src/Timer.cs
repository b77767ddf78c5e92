using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour {
    public Text timerText1;
    public Text timerText2;

    // Use this for initialization
    void Start () {
		
	}

    // Update is called once per frame
    void Update () {
        // Seconds since start, one decimal, e.g. 12.34 shows "12.3".
        timerText1.text = Time.time.ToString("0.0");
        timerText2.text = Time.deltaTime.ToString();
        Debug.Log(timerText1);

    }
}
