/*
 * Builds one TutorialController from the account model and the tutorial screen, and exposes it as
 * Controller.
 */
using UnityEngine;

public class TutorialControllerFactory : ITutorialControllerFactory {
    public TutorialControllerFactory(IAccountModel accountModel, ITutorialScreen tutorialScreen) {
        Controller = new TutorialController(accountModel, tutorialScreen);
    }

    public ITutorialController Controller { get; private set; }
}
