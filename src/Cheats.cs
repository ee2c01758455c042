/*
 * Gives editor-only debug hotkeys while Left Alt is held: toggle UI canvases, step or reload
 * scenes by build index, open the main menu, pause or resume time, and finish the current race.
 * Start runs the scene handler for the open scene and subscribes it to later loads, and OnDestroy
 * unsubscribes it.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Cheats : MonoBehaviour {

    Canvas ui;

    void Start() {
        UpdateUiScenes(SceneManager.GetActiveScene(), LoadSceneMode.Single);
        // The current scene is passed in by hand because sceneLoaded only fires for loads after
        // subscribing.
        SceneManager.sceneLoaded += UpdateUiScenes;
    }

    void OnDestroy() {
        // Unsubscribing stops the static sceneLoaded event from calling into this component after
        // it is destroyed.
        SceneManager.sceneLoaded -= UpdateUiScenes;
    }

    private void UpdateUiScenes(Scene s, LoadSceneMode loadMode) {
    }

    void Update() {
        if (!Application.isEditor) {
            return;
        }

        if (Input.GetKey(KeyCode.LeftAlt)) {
            Scene scene = SceneManager.GetActiveScene();

            if (Input.GetKeyDown(KeyCode.U)) {
                GameObject[] uis = GameObject.FindGameObjectsWithTag("UI");
                if (uis.Length > 0) {
                    foreach (GameObject go in uis) {
                        // Each press inverts every tagged canvas, so a second press restores the
                        // earlier visibility.
                        go.GetComponent<Canvas>().enabled = !go.GetComponent<Canvas>().enabled;
                    }
                }
            }

            //Load Previous Scene
            if (Input.GetKeyDown(KeyCode.Alpha1)) {
                SceneManager.LoadScene(scene.buildIndex - 1);
            }

            //Load Next Scene
            if (Input.GetKeyDown(KeyCode.Alpha2)) {
                SceneManager.LoadScene(scene.buildIndex + 1);
            }

            //Reload Current Scene
            if (Input.GetKeyDown(KeyCode.R)) {
                SceneManager.LoadScene(scene.buildIndex);
            }

            if (Input.GetKeyDown(KeyCode.M)) {
                SceneManager.LoadScene("MainMenu");
            }

            if (Input.GetKeyDown(KeyCode.Alpha0)) {
                // Any scale above 0.9 counts as running and pauses, and anything lower resumes at
                // 1, so a scale of 0.5 jumps to 1.0.
                if (Time.timeScale > 0.9f) {
                    Time.timeScale = 0.0f;
                } else {
                    Time.timeScale = 1.0f;
                }
            }

            if (Input.GetKeyDown(KeyCode.O)) {
                RaceManager.ins.GetRace().FinishRace();
            }
        }
    }
}
