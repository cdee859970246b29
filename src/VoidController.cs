/*
 * Sends any collider tagged Player that enters this trigger to PlayersSetup.ResetPlayerPos, found
 * on the Controller-tagged object.
 */
using UnityEngine;

public class VoidController : MonoBehaviour {

    protected PlayersSetup ps;

    private void Start () {
        ps = GameObject.FindGameObjectWithTag("Controller").GetComponent<PlayersSetup>();    
    }

    public void OnTriggerEnter(Collider col){
        if(col.tag == "Player"){
            ps.ResetPlayerPos();
        }
    }	
}
