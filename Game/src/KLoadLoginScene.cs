/*
 * Loads the scene 0loginScene asynchronously and copies the load progress, from 0 to 1, to a
 * slider every frame.
 */
using UnityEngine;
using System.Collections;

public class KLoadLoginScene : MonoBehaviour {

    AsyncOperation  m_asyncOp;
    public UISlider m_slider;

    void Start() {
        StartCoroutine("LoadLoginScene");
    }

    IEnumerator LoadLoginScene() {

        // The assignment runs before the first yield, which StartCoroutine in Start reaches at
        // once, so Update already sees the operation.
        yield return m_asyncOp = Application.LoadLevelAsync("0loginScene");

        Debug.Log("Loading 0loginScene complete");
    }

    void Update() {

        m_slider.sliderValue = m_asyncOp.progress;
    }

}
