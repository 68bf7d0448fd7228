/*
 * Switches a marquee animator between "on" and "off" from train state, set when the view is
 * enabled and updated by train send and return events until the view is disabled.
 */
using JetBrains.Annotations;
using UnityEngine;

public class EntityMarquee : EntityRepairable {
    [CanBeNull] public GameObject Chest { get; private set; }
    private Animator _myAnimator;

    protected override void OnViewEnable() {
        base.OnViewEnable();
        // Includes inactive children; Chest stays null if none is found.
        var chestComp = ViewObject.GetComponentInChildren<Chest>(true);
        Chest = chestComp != null ? chestComp.gameObject : null;

        // Listen for train to get back
        _myAnimator = Map.mapObject.GetComponentInChildren<Animator>(true);
        // Plays nothing until the animator is initialized.
        if (_myAnimator != null && _myAnimator.isInitialized) {
            _myAnimator.Play(Train.instance.unlocked ? "on" : "off");
        }
        Player.Quests.OnTrainReturn += QuestsOnOnTrainReturn;
        Player.Quests.OnTrainSend += QuestsOnOnTrainSend;
    }

    void QuestsOnOnTrainSend() {
        if (_myAnimator != null && _myAnimator.isInitialized) {
            _myAnimator.Play("on");
        }
    }

    void QuestsOnOnTrainReturn() {
        if (_myAnimator != null && _myAnimator.isInitialized) {
            _myAnimator.Play("off");
        }
    }

    protected override void OnViewDisable() {
        base.OnViewDisable();

        Chest = null;

        _myAnimator = null;
        // Removes the handlers added on enable so a later enable does not register them twice.
        Player.Quests.OnTrainReturn -= QuestsOnOnTrainReturn;
        Player.Quests.OnTrainSend -= QuestsOnOnTrainSend;
    }
}
