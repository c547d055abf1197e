/*
 * Gives each remote player a team-tinted name tag on "HUDCanvas" and, each frame, places it on
 * screen 4 units above the object while its child renderer is visible. On the local player's
 * object the component removes itself in Awake, so Update never runs there. OnDestroy removes the
 * tag with it.
 */
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 618

public class HUDBar : Photon.MonoBehaviour {

    [SerializeField] private GameObject HUDPrefab;
    private GameObject hudbar;
    private Canvas canvas;
    private Image bg;
    private Text playername;
    /// <summary>
    /// World units added to the object's y before projecting to the screen.
    /// </summary>
    private float HUDBarOffset = 4f;
    Renderer selfRenderer;

    void Awake() {

        if (!photonView.isMine) {
            canvas = GameObject.Find("HUDCanvas").GetComponent<Canvas>();
            hudbar = Instantiate(HUDPrefab);
            hudbar.transform.SetParent(canvas.transform, false);
            bg = hudbar.GetComponent<Image>();
            playername = hudbar.transform.GetChild(0).gameObject.GetComponent<Text>(); 
            selfRenderer = GetComponentInChildren<Renderer>();
            playername.text = photonView.owner.name;
            if (photonView.owner.GetTeam() == PunTeams.Team.blue) {
                bg.color = new Color32(128, 0, 128, 128); // purple
            } else {
                bg.color = new Color32(255, 165, 0, 128); // orange
            }
        } else {
            // Removes only this component, so the local player gets no tag and Update never
            // touches the null fields.
            Destroy(this);
        }
    }
    void Update() {
        // Renderer.isVisible is true if any camera sees the object, but the position is projected
        // through Camera.main.
        if (selfRenderer.isVisible) {
            Vector3 pos = new Vector3(transform.position.x, transform.position.y + HUDBarOffset, transform.position.z);
            Vector3 screenPosition = Camera.main.WorldToScreenPoint(pos);
            hudbar.transform.position = screenPosition;
            hudbar.SetActive(true);
        } else {
            hudbar.SetActive(false);
        }
    }
    void OnDestroy() {
        // Guards against the tag already being gone, for example when the scene is torn down.
        if (hudbar) {
            Destroy(hudbar);
        }
    }
}
