/*
 * Drives world-space UI. Each frame it shows, fades or hides every CanvasGroup under
 * canvasesToHide based on its distance to the local player. Per-canvas settings can also hide a
 * canvas or turn it 180 degrees depending on which side of it the player stands. It writes the
 * wave number or PAUSED to the round displays when RobotController reports a change, refreshes the
 * leaderboard from ScoresManager every half second, and shows the weapon upgrade price for the
 * current level.
 */
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using SIS;

public class WorldUIController : MonoBehaviour {

    [SerializeField] private GameObject canvasesToHide;
    protected CanvasGroup[] worldCanvases;
    [SerializeField] private Text[] roundDisplays;

    protected Transform localPlayer;

    [SerializeField] private Text[] weaponUpgradePriceText;

    /// <summary>
    /// These three lists are parallel to worldCanvases: index i in each one refers to the same
    /// canvas. They are filled once in Start, so canvases added later are not tracked.
    /// </summary>
    protected List<Transform> worldCanvasesTr = new List<Transform>();
    protected List<WorldCanvasGroupSettings> worldCanvasesSettings = new List<WorldCanvasGroupSettings>();
    protected List<Quaternion> worldCanvasesOriginalRot = new List<Quaternion>();

    /// <summary>
    /// Canvases are fully visible under 4 units, fade over the last unit up to 5, and are hidden
    /// beyond that.
    /// </summary>
    private float maxDistance = 5f;

    [Space(10)]
    protected ScoresManager sm;
    public GameObject[] leadBg;
    public Text[] leadPlayers;
    public Text[] leadScores;
    public Text[] leadKills;
    public Text[] leadRevives;
    protected float leaderboardUpdateTime = 0.5f;

    public Transform LocalPlayer{
        set{
            localPlayer = value;
        }
    }

    private void OnEnable () {
        RobotController.onRoundDataChanged += RoundDataChanged;
    }

    private void OnDisable () {
        RobotController.onRoundDataChanged -= RoundDataChanged;
    }

    private void Start () {
        sm = GameObject.FindGameObjectWithTag("Controller").GetComponent<ScoresManager>();
        StartCoroutine(UpdateLeaderboardsLoop());
        worldCanvases = canvasesToHide.GetComponentsInChildren<CanvasGroup>();

        //Cache transform, settings and original rotation of each canvas
        for (int i = 0; i < worldCanvases.Length; i++) {
            worldCanvasesTr.Add(worldCanvases[i].transform);
			worldCanvasesSettings.Add(worldCanvases[i].GetComponent<WorldCanvasGroupSettings>());
            worldCanvasesOriginalRot.Add(worldCanvases[i].transform.rotation);
        }
    }

    private void Update () {	
        // Until LocalPlayer is assigned, canvases keep their alpha and active state but cannot be
        // interacted with.
        if(localPlayer == null){
            for (int i = 0; i < worldCanvases.Length; i++) {
                worldCanvases[i].interactable = false;
            }
            return;
        }

        for (int i = 0; i < worldCanvases.Length; i++) {
            // A destroyed canvas is skipped; the others and the price text still update.
            if(worldCanvases[i] == null){
                continue;
            }
            float distance = Vector3.Distance(worldCanvasesTr[i].position, localPlayer.position);

            //If within range, check settings
            if(distance < maxDistance){
                WorldCanvasGroupSettings wcgs = worldCanvasesSettings[i];
				// Side checks run only within range, and they use Inputs.LocalPlayer's position
				// rather than the localPlayer field.
				if (wcgs.hideWhenBehind || wcgs.flip) {

					Transform canvasTr = worldCanvasesTr[i];
					Vector3 localPos = Inputs.LocalPlayer.position;

					float localPos_proper = 0f;
					float canvasPos_proper = 0f;

					//Determine depth axis
                    switch (wcgs.useAxes) {
                    case -1:
                    case 1:
						localPos_proper = localPos.x;
						canvasPos_proper = canvasTr.position.x;
                        break;
                    case -2:
                    case 2:
						localPos_proper = localPos.y;
						canvasPos_proper = canvasTr.position.y;
                        break;
                    case -3:
                    case 3:
						localPos_proper = localPos.z;
						canvasPos_proper = canvasTr.position.z;
                        break;
                    }
						
					// With a negative axis the player is behind when its coordinate is smaller
					// than the canvas's; a positive axis uses greater instead. hideWhenBehind
					// takes precedence over flip when both are set.
					if(wcgs.useAxes < 0)
					{
						//Flip checks
						if(wcgs.hideWhenBehind)
						{
							if (localPos_proper < canvasPos_proper) {
								worldCanvases[i].alpha = 0f;
								worldCanvases[i].interactable = false;
								worldCanvases[i].gameObject.SetActive(false);
								// Continue skips only this canvas's range check, so later
								// canvases and the price text still update.
								continue;
							}
						}
						else if(wcgs.flip)
						{
							if(localPos_proper < canvasPos_proper)
							{
								//If not flipped by 180, flip
								if(worldCanvasesTr[i].rotation != worldCanvasesOriginalRot[i] * Quaternion.Euler(0,180f,0)){
									worldCanvasesTr[i].Rotate(0f, 180f, 0f);
								}
							}
							else
							{
								//Should be not flipped by 180, flip
								if(worldCanvasesTr[i].rotation != worldCanvasesOriginalRot[i] ){
									worldCanvasesTr[i].Rotate(0f, 180f, 0f);
								}
							}
						}
					}
					else
					{
						//Flip checks
						if(wcgs.hideWhenBehind)
						{
							if (localPos_proper > canvasPos_proper) {
								worldCanvases[i].alpha = 0f;
								worldCanvases[i].interactable = false;
								worldCanvases[i].gameObject.SetActive(false);
								continue;
							}
						}
						else if(wcgs.flip)
						{
							if(localPos_proper > canvasPos_proper)
							{
								//If not flipped by 180, flip
								if(worldCanvasesTr[i].rotation != worldCanvasesOriginalRot[i] * Quaternion.Euler(0,180f,0)){
									worldCanvasesTr[i].Rotate(0f, 180f, 0f);
								}
							}
							else
							{
								//Should be not flipped by 180, flip
								if(worldCanvasesTr[i].rotation != worldCanvasesOriginalRot[i] ){
									worldCanvasesTr[i].Rotate(0f, 180f, 0f);
								}
							}
						}
					}
                }
            } 
            //Player is too far away
            if (distance > maxDistance) {
                worldCanvases[i].alpha = 0f;
                worldCanvases[i].interactable = false;
                worldCanvases[i].gameObject.SetActive(false);
            } 
            else if (distance < maxDistance - 1f) {
                worldCanvases[i].alpha = 1f;
                worldCanvases[i].interactable = true;
                worldCanvases[i].gameObject.SetActive(true);
            }
            else { //fade based on distance within the last unit of range
                // Example: at 4.25 units, alpha = 1 - (4.25 - 4) = 0.75, and the canvas stays
                // interactable while faded.
                worldCanvases[i].alpha = 1f - (distance - (maxDistance - 1f));
                worldCanvases[i].interactable = true;
                worldCanvases[i].gameObject.SetActive(true);
            }
        }

        // Updates only the first price text, using the display table indexed by the current weapon
        // level, so level 5 shows MAX.
        weaponUpgradePriceText[0].text = UpgradeController.weaponUpgradesPrices[Inputs.CurrentWeaponCurrentUpgradeLevel];
    }

    /// <summary>
    /// Acts only when hideWhenBehind is set and useAxes is 2, which here compares z positions. If
    /// the player is further along z than the canvas, the canvas is hidden; otherwise it is shown.
    /// </summary>
    private void WorldCanvasUpdate(int index){
        Transform wsTr = worldCanvasesTr[index];
        WorldCanvasGroupSettings wsSettings = worldCanvasesSettings[index];
        Vector3 localPlayerPos = Inputs.LocalPlayer.position;

        if(wsSettings.hideWhenBehind){

            //depth setting
            if(wsSettings.useAxes == 2){        //z-axis depth check
                if(localPlayerPos.z > wsTr.position.z){
                    worldCanvases[index].alpha = 0;
                    worldCanvases[index].interactable = false;
                    worldCanvases[index].gameObject.SetActive(false);
                } else {
                    worldCanvases[index].alpha = 1f;
                    worldCanvases[index].interactable = true;
                    worldCanvases[index].gameObject.SetActive(true);
                }
            }
            return;
        }
    }

    /// <summary>
    /// Writes the same text to every round display, for example WAVE 3 while round 3 runs, or
    /// PAUSED when a round has not started.
    /// </summary>
    private void RoundDataChanged(bool _roundStarted){

        if(roundDisplays.Length <= 0){
            return;
        }

        string setText = string.Empty;

        if(_roundStarted){
            setText = "WAVE " + RobotController.CurrentRound; 
        } else {
            setText = "PAUSED"; 
        }

        for (int i = 0; i < roundDisplays.Length; i++) {
            roundDisplays[i].text = setText;
        }
    }

    /// <summary>
    /// Runs for the object's lifetime, refreshing once immediately and then every
    /// leaderboardUpdateTime seconds (0.5).
    /// </summary>
    protected IEnumerator UpdateLeaderboardsLoop(){
        while(true){
            UpdateLeaderboards();
            yield return new WaitForSeconds(leaderboardUpdateTime);
        }
    }

    /// <summary>
    /// Expects the four ScoresManager lists to be parallel and no longer than leadBg, and each lead
    /// array to be at least as long as leadBg.
    /// </summary>
    protected void UpdateLeaderboards () {
        //Get values from score manager
        List<PhotonPlayer> scoresManPlayers = sm.GetPlayers();
        List<int> scoresManPoints = sm.GetPoints();
        List<int> scoresManKills = sm.GetKills();
        List<int> scoresManRevives = sm.GetRevives();

        //Turn all off to make room for new players who may leave
        for (int i = 0; i < leadBg.Length; i++) {
            leadBg[i].SetActive(false);
            leadPlayers[i].enabled = false;
            leadScores[i].enabled = false;
            leadKills[i].enabled = false;
            leadRevives[i].enabled = false;
        }

        //Create a name, score, kill, revive combo for each player
        for (int i = 0; i < scoresManPlayers.Count; i++) {
            leadBg[i].SetActive(true);
            leadPlayers[i].text = scoresManPlayers[i].name;
            leadPlayers[i].enabled = true;

            leadScores[i].text = scoresManPoints[i].ToString();
            leadScores[i].enabled = true;

            leadKills[i].text = scoresManKills[i].ToString();
            leadKills[i].enabled = true;

            leadRevives[i].text = scoresManRevives[i].ToString();
            leadRevives[i].enabled = true;
        }
    }
}
