/*
 * Car selection carousel for Rewired player 0, where only the MagazineCrops entry at
 * carSelectedIndex is active. Update advances a timer, and CheckForInput ignores input until 0.3 s
 * have passed since the last change, so holding the stick steps one car every 0.3 s. NextCar and
 * PreviousCar snap all images to an x offset of ±150 and wrap the index before showing the car.
 * Submit raises OnCarSelected only while the diagonal bars are idle.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using Rewired;
public class UICarSelector : MonoBehaviour
    {
    /// <summary>
    /// Overwritten in Start with player 0, so any value assigned in the Inspector is replaced.
    /// </summary>
    public Player player;
    public GameObject[] MagazineCrops;
    /// <summary>
    /// Parallel to MagazineCrops and filled once in Start.
    /// </summary>
    List<RectTransform> rectTransforms = new List<RectTransform>();
    public UIDiagBars transitionalDiagonalBars;
    int carSelectedIndex = 0;
    float timeSinceLastChange = 0;

	void Start()
	{
        player = ReInput.players.GetPlayer(0);
		// Runs before SetCarUp so that the list is ready for ShiftImages.
		GetRectTransforms();
		SetCarUp();
	}

	public UnityEngine.Events.UnityEvent OnCarIsShown;
	public UnityEngine.Events.UnityEvent OnCarSelected;
	public UnityEngine.Events.UnityEvent OnCarSelectionCancel;

	void GetRectTransforms()
	{
        foreach (GameObject g in MagazineCrops)
        {
            rectTransforms.Add(g.GetComponent<RectTransform>());
        }
    }

	void SetCarUp()
	{
        //turn them all off first
        foreach (GameObject g in MagazineCrops)
        {
            g.SetActive(false);
        }
        //turn on the useful one!
        MagazineCrops[carSelectedIndex].SetActive(true);
        // Resetting the timer here is what enforces the 0.3 s gap between carousel steps.
        timeSinceLastChange = 0;
        OnCarIsShown.Invoke();
    }

	void ShowCar()
	{
        SetCarUp();

    }

	/// <summary>
	/// carIndex must lie between 0 and MagazineCrops.Length - 1, because SetCarUp indexes the array
	/// directly.
	/// </summary>
	public void SetCarShown(int carIndex)
	{
        carSelectedIndex = carIndex;
        ShowCar();
    }

    public void ShiftImages(float howManyToTheRight)
    {
        foreach (RectTransform r in rectTransforms)
        {
            // Sets an absolute position rather than adding an offset, and forces y to 0.
            r.anchoredPosition = new Vector2(howManyToTheRight, 0);
        }
    }

    public void NextCar()
    {
        ShiftImages(150);
        carSelectedIndex++;
        // Wraps around: with 3 cars, index 2 steps to 3 and then resets to 0.
        if (carSelectedIndex > MagazineCrops.Length - 1)
        {
            carSelectedIndex = 0;
        }

        ShowCar();
    }

    public void PreviousCar()
    {
        ShiftImages(-150);

        carSelectedIndex--;
        if (carSelectedIndex < 0)
        {
            carSelectedIndex = MagazineCrops.Length - 1;
        }
        ShowCar();
    }

    public void SelectThisCar()
    {
        // Selection is blocked while the transition bars are animating.
        if (transitionalDiagonalBars.isAnimating == false)
        {
            OnCarSelected.Invoke();
        }
        return;

    }

    void CheckForInput()
    {
        if (timeSinceLastChange < 0.3f)
        {
            return;
        }

        if (player.GetAxisRaw("UIHorizontal") > 0)
        {
            NextCar();
        }
        if (player.GetAxisRaw("UIHorizontal") < 0)
        {
            PreviousCar();
        }
        // The timer check happens only at the top, so Submit and Cancel in the same frame as a car
        // change are still handled.
        if (player.GetButtonDown("UISubmit"))
        {
            SelectThisCar();
        }
        if (player.GetButtonDown("UICancel"))
        {
            OnCarSelectionCancel.Invoke();
        }
    }

    // Update is called once per frame
    void Update()
    {
        timeSinceLastChange += Time.deltaTime;

        CheckForInput();
    }
}
