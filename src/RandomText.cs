/*
 * Puts a random string from texts on the target text at start. If isAvtoSwitch is set, it does so
 * again every 1/changePerSecond unscaled seconds.
 */
using UnityEngine;

public class RandomText : MonoBehaviour {
public string[] texts;
public I_GUI_Text targetGUIText;
public bool isAvtoSwitch;
public float changePerSecond = 3;

    float lastTimeChangeText = -1;

    void Start() {
        ApplyRandomText();
    }

    void Update() {
        // Unscaled time keeps switching while timeScale is 0. With changePerSecond 3, the text
        // changes about every 0.33 s.
        if (isAvtoSwitch && Time.unscaledTime > lastTimeChangeText + 1 / changePerSecond) {
            lastTimeChangeText = Time.unscaledTime;
            ApplyRandomText();
        }
    }

    public void ApplyRandomText() {
        // The integer Random.Range excludes its max, so any index from 0 to Length-1 can be
        // picked. An empty array makes the index access throw.
        targetGUIText.text = texts[Random.Range(0, texts.Length)];
    }
}
