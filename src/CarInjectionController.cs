/*
 * Per-type countdown measured in injected cars rather than seconds. Each controller listens to
 * CARS_SEEN. A car of another type decrements countCars, and a car of its own type resets it.
 * Update creates or updates one controller per type in a shared dictionary; Get returns null for
 * types never registered.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarInjectionController {
    public CarType type;
    private int countCars;
    public int injectTimer;
    public bool resetOnNewChallenge;
    private bool firstTimeReset;

    public CarInjectionController(CarType type) {
        Stat carStat = PlayerData.i.GetStat(StatType.CARS_SEEN);
        carStat.addListener(new Stat.ChangeLister(OnCarAdded));
        this.type = type;
        firstTimeReset = false;
    }
    public void Reset() {
        // The first Reset always rolls the timer. Later ones roll it only when resetOnNewChallenge
        // is set.
        if ((!firstTimeReset) || (resetOnNewChallenge)) ResetTimer();
        firstTimeReset = true;
    }
    public bool TimeToInject() {
        // countCars starts at 0, so this is true before the first Reset.
        return (countCars <= 0);
    }

    private void OnCarAdded(float currentValue, float totalValue) {
        // Works because CarFactory sets lastInjection before incrementing CARS_SEEN.
        if (CarFactory.lastInjection != null && CarFactory.lastInjection.type == type)
            ResetTimer();
        else        
            countCars--;
    }
    private void ResetTimer() {
        // For example, injectTimer 20 gives 16 to 24 after the int truncation.
        countCars = (int)(injectTimer * UnityEngine.Random.Range(.8f, 1.2f));
        Debug.Log(type + " resetting timer to: " + countCars);
    }

    #region Static
    private static Dictionary<CarType, CarInjectionController> controllers;

    public static void Update (CarType type, int injectTimer, bool resetOnNewGame) {
        if (controllers == null) {
            Initialize();
        }
        CarInjectionController controller;
        if (!controllers.ContainsKey(type)) {
            controller = new CarInjectionController(type);
            controllers.Add(type, controller);
        } else {
            controller = controllers[type];
        }
        // A timer of 0 falls back to 20 cars.
        controller.injectTimer = injectTimer == 0 ? 20 : injectTimer;
        controller.resetOnNewChallenge = resetOnNewGame;
    }
    public static CarInjectionController Get(CarType type) {
        if (controllers == null) Initialize();
        if (controllers.ContainsKey(type)) return controllers[type];
        return null;
    }
    private static void Initialize() {
        if (controllers == null) controllers = new Dictionary<CarType, CarInjectionController>();
    }
    #endregion
}
