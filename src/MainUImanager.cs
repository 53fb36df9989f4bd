/*
 * Handles the home menu buttons. OnPlay starts an animator flag and a click sound, then loads
 * scene index 1 one second later through Invoke. The store buttons only play the sound, and OnRate
 * opens a fixed web page.
 */
using UnityEngine;

public class MainUImanager : MonoBehaviour
{

  public GameObject gamee;

  void Awake()
  {
  }

  // Use this for initialization
  void Start () 
  {
   
  }
  
  // Update is called once per frame
  void Update ()
  {
  
  }
  void OnPlay()
  {
    gamee.GetComponent<Animator>().SetBool("cutee", true );
    Debug.Log(gamee);
    GetComponent<AudioSource>().Play();
    Invoke("GotoPlay",1f);
    
  }
  void GotoPlay()
  {
    Application.LoadLevel(1);
  }
  void OnRemoveAdds()
  {
    GetComponent<AudioSource>().Play();
  }
  void OnRestore()
  {
    GetComponent<AudioSource>().Play();
  }
  void OnShare()
  {
    Debug.Log("Shares");
  }
    
  void OnRate()
  {
    Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.basketballgame");
  }
    
}
