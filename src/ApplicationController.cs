using System;
using UnityEngine;

/// <summary>
/// The start of the game: the main scene's root object. On Awake it adds every controller to its
/// own object and initializes them; on Start it starts them and enters the loading state.
/// </summary>
public class ApplicationController : Singleton<ApplicationController>
{
	private static readonly Type[] CONTROLLERS = {
		typeof(ViewController), typeof(StateController), typeof(DataController), typeof(EconomyController),
		typeof(DarkOverlayController), typeof(GameController), typeof(EffectsController), typeof(EntityController),
		typeof(PrefabController), typeof(AchievementsController), typeof(NotificationController),
		typeof(DailyChallengeController), typeof(LoginBonusController), typeof(ShareController),
		typeof(StatsObserver), typeof(GameScreen)
	};

	private Controller[] m_controllers;

	private void Awake()
	{
		m_controllers = new Controller[CONTROLLERS.Length];
		for (int i = 0; i < CONTROLLERS.Length; i++)
		{
			m_controllers[i] = (Controller)gameObject.AddComponent(CONTROLLERS[i]);
		}
		foreach (Controller controller in m_controllers)
		{
			controller.initialize();
		}
		foreach (Controller controller in m_controllers)
		{
			controller.onApplicationAwake();
		}
	}

	private void Start()
	{
		foreach (Controller controller in m_controllers)
		{
			controller.onApplicationStart();
		}
		getController<StateController>().changeState(StateDefinition.LOADING);
	}

	public T getController<T>() where T : Controller
	{
		return GetComponent<T>();
	}

	public void quitGame()
	{
		Application.Quit();
	}
}
