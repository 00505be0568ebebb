/*
 * Fires the serialized click event when Escape or the exit button is pressed twice within
 * doubleTapTime, fading in the fader on each press. After firing, presses are ignored for
 * dashWaitTime.
 */
using UnityEngine.UI;
using UnityEngine;

public class ExitGame : MonoBehaviour {
    public Fader fader;
    public float doubleTapTime = 0.5f;
    public float dashWaitTime = 2f;
    [SerializeField]
    private Button.ButtonClickedEvent m_OnClick = new Button.ButtonClickedEvent();

    private float _lastDashButtonTime;
    private float _lastDashTime;

    void Update()
    {
        if (isDashPossible)
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                
                if (fader != null)
                {
                    fader.FadeIn();
                }
                // Presses at 10.0 s and 10.3 s give 0.3 < 0.5, which fires the event; presses are
                // then ignored until after 12.3 s.
                if (Time.time - _lastDashButtonTime < doubleTapTime)
                {
                    DoDoubleDash();
                }
                _lastDashButtonTime = Time.time;
            }
        }
    }

    public void ExitClick()
    {
        if (isDashPossible)
        {

            if (fader != null)
            {
                fader.FadeIn();
            }
            if (Time.time - _lastDashButtonTime < doubleTapTime)
            {
                DoDoubleDash();
            }
            _lastDashButtonTime = Time.time;
        }

    }

    /// <summary>
    /// Both timestamps start at 0, so input is ignored for the first dashWaitTime seconds of play.
    /// </summary>
    bool isDashPossible
    {
        get
        {
            return Time.time - _lastDashTime > dashWaitTime;
        }
    }

    void DoDoubleDash()
    {
        _lastDashTime = Time.time;
        m_OnClick.Invoke();
    }
}
