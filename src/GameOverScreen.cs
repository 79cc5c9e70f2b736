/*
 * Declares a view with only an empty constructor.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameOverScreen : View
{
	public GameOverScreen()
	{
	}
}
