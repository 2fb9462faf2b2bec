/*
 * Moves a hint image up and down between anchored y -160 and -120, rising at 90 units per second
 * and falling at 40, so a full cycle takes about 0.44 s up and 1 s down. Start hides it when the
 * saved "UnlimJumpUse" value is 1, and Update hides it once JetpackHintHand_Off has been called.
 */
using UnityEngine;

public class JetpackHintHand : MonoBehaviour
{
    private RectTransform rTransform;

    private float _yPos;
    private bool _yPosUp = true;
    private float _maxPosDown = -160f;
    private float _maxPosUp = -120f;

    /// <summary>
    /// Static, so one call to JetpackHintHand_Off hides every hint hand and keeps new ones hidden
    /// for the rest of the run.
    /// </summary>
    private static bool jetpackHintHand_Off = false;

    void Start()
    {
        rTransform = gameObject.GetComponent<RectTransform>();
        _yPos = rTransform.anchoredPosition.y;

        var im_wings_unlim = PlayerPrefs.HasKey("UnlimJumpUse") ? PlayerPrefs.GetInt("UnlimJumpUse") : 0;

        if (im_wings_unlim == 1)
        {
            gameObject.SetActive(false);
        }
    }


    public static void JetpackHintHand_Off()
    {
        jetpackHintHand_Off = true;
    }

    void Update()
    {
        if (jetpackHintHand_Off)
            gameObject.SetActive(false);

        if (_yPosUp)
        {
            _yPos += Time.deltaTime * 90f;
        }
        if (!_yPosUp)
        {
            _yPos -= Time.deltaTime * 40f;
        }
        if (_yPos >= _maxPosUp)
        {
            _yPos = _maxPosUp;
            _yPosUp = false;
        }
        if (_yPos <= _maxPosDown)
        {
            _yPos = _maxPosDown;
            _yPosUp = true;
        }

        rTransform.anchoredPosition = new Vector2(rTransform.anchoredPosition.x, _yPos);
    }
}
