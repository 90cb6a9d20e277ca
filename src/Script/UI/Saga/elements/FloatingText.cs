/*
 * Shows a text that stays on screen for a time based on its length, then fades and drifts, then
 * returns to its start position and asks MenuManager to go back. Init sets the text and an
 * optional reference object, and the object is then moved to the reference's height on the
 * NO_FRAMES-th Update after Init. The animator and three steps share m_eState: OnAnimAppearEnd
 * starts the on-screen timer, Update fires the "Fade" trigger when it runs out and moves the text
 * each frame, and OnAnimFadeEnd stops the move and restores the position.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class FloatingText : MonoBehaviour {
	public Vector3 m_pSpeed = new Vector3(0,0,0);
	public Text m_pText;
	
	private Animator m_pAnimator;
	private RectTransform m_pRectTransform;
	private Vector2 m_pStartPosition;

	private const float MIN_TIME_ON_SCREEN = 0.5f;
	private const float TIME_ON_SCREEN_PER_LETTER = 0.02f;


	private float m_fTimeOnScreen;
	private float m_fTimer;

	private enum EState{
		NONE,
		ANIM_ON_SCREEN,
		ANIM_TRANSLATION,
	};
	private EState m_eState;
	/// <summary>
	/// Starts true, so no alignment happens until Init clears it.
	/// </summary>
	private bool m_bInitialized = true;

	private GameObject m_pObjReferenceAlign;
	public enum EVerticalAlign{
		NONE,
		TOP,
		BOTTOM
	}
	private EVerticalAlign m_eVertAlign;

	/// <summary>
	/// Counts Updates since Init; alignment runs once this reaches NO_FRAMES, e.g. on the second
	/// Update.
	/// </summary>
	private int m_nFrames;
	private const int NO_FRAMES=2;

	void Awake() {
		m_pRectTransform = gameObject.GetComponent <RectTransform> ();
		m_pAnimator = gameObject.GetComponent <Animator> ();
	}

	void OnEnable() {
		m_eState = EState.NONE;
	}

	public void Init(string t, GameObject obj = null, EVerticalAlign eVertPos = EVerticalAlign.NONE){
		m_pText.text = t;
		m_bInitialized = false;
		m_nFrames = 0;
		m_pObjReferenceAlign = obj;
		m_eVertAlign = eVertPos;
	}

	void Update() {
		if (!m_bInitialized) {
			++m_nFrames;
			if (m_nFrames >= NO_FRAMES) {
				
				// if a reference object is set
				Vector3 pos = gameObject.transform.position;
				// Without a reference object only m_bInitialized changes and the position is left
				// as it is.
				if(m_pObjReferenceAlign != null){

					float yTopPos = m_pObjReferenceAlign.transform.position.y;
					// Rect sizes are in canvas units, so they are multiplied by the root canvas
					// scale factor before being added to a transform position.
					float scaleFactor = MenuManager.Instance.m_Canvas.scaleFactor;

					if(m_eVertAlign != EVerticalAlign.NONE){

						// get sizes from the texts
						RectTransform pRefRect = m_pObjReferenceAlign.GetComponent<RectTransform>();
						RectTransform pFloatingRect = m_pText.gameObject.GetComponent <RectTransform> ();

						if(pRefRect != null && pFloatingRect != null){

							if(m_eVertAlign == EVerticalAlign.TOP ){						
								// Example: reference at y=300, both pivots 0.5, text height 40,
								// reference height 60, scale 2 gives 300 + (20 + 30) * 2 = 400;
								// BOTTOM gives 300 - 30 * 2 = 240.
								yTopPos += (pFloatingRect.pivot.y * pFloatingRect.rect.height 
									+ pRefRect.pivot.y * pRefRect.rect.height) * scaleFactor;
							}
							else{
								yTopPos -= pRefRect.pivot.y * pRefRect.rect.height * scaleFactor;
							}							
						}
					}
					gameObject.transform.position = new Vector3 (pos.x, yTopPos, pos.z);
				}
				m_bInitialized = true;
			}
		}
		
		switch (m_eState) {
		case EState.ANIM_ON_SCREEN:
			m_fTimer += Time.deltaTime;
			if(m_fTimer >= m_fTimeOnScreen){
				m_pAnimator.SetTrigger("Fade");
				// Saved so OnAnimFadeEnd can put the text back after it has drifted.
				m_pStartPosition = m_pRectTransform.localPosition;
				m_eState = EState.ANIM_TRANSLATION;
			}
			break;
		case EState.ANIM_TRANSLATION:
			// Adds m_pSpeed once per frame, not scaled by deltaTime, until OnAnimFadeEnd sets the
			// state back to NONE.
			m_pRectTransform.localPosition += m_pSpeed;
			break;
		}
	}

	public void OnAnimAppearEnd() {
		m_fTimer = 0.0f;
		m_fTimeOnScreen = MIN_TIME_ON_SCREEN;
		if (m_pText && m_pText.text.Length > 0) {
			// Example: 50 letters give 1.0 s; 10 letters give 0.2 s, which the Max below raises to
			// 0.5 s.
			m_fTimeOnScreen = TIME_ON_SCREEN_PER_LETTER * m_pText.text.Length;
		}
		m_fTimeOnScreen = Mathf.Max(m_fTimeOnScreen, MIN_TIME_ON_SCREEN);

		m_eState = EState.ANIM_ON_SCREEN;
	}

	public void OnAnimFadeEnd() {
		m_eState = EState.NONE;
		m_pRectTransform.localPosition = m_pStartPosition;
		MenuManager.Instance.OnBack(true);
	}

}
