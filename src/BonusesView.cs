/*
 * Scene component holding the bonus panel's objects, animators and one BonusData entry for each
 * bonus. Its click methods only publish events carrying a fixed BonusType and do not call the
 * controller directly. BonusesController reads these fields to toggle groups and update labels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BonusesView : MonoBehaviour {
    public GameObject BonusesGroup;
    public GameObject DescriptionGroup;
    public tk2dSprite DescriptionSprite;
    public TextMeshController DescriptionText;
    public tk2dSpriteAnimator SingleBonusAnimator;
    public Vector3 SingleBonusOffset;
    public tk2dSpriteAnimator LineBonusAnimator;
    public tk2dSprite MixerBonusSprite;
    public List<BonusData> BonusesData = new List<BonusData>();

    public BonusData GetBonusData(BonusType bonusType) {
        // Returns null when no entry has that type, and callers such as SelectBonus dereference
        // the result straight away.
        return BonusesData.FirstOrDefault(c => c.BonusType == bonusType);
    }

    private void SingleBonusClick() {
        EventPublisher.Publish(new Events.GameEvents.BonusClicked(BonusType.Single));
    }
    
    private void LineBonusClick() {
        EventPublisher.Publish(new Events.GameEvents.BonusClicked(BonusType.Line));
    }
    
    private void MixerBonusClick() {
        EventPublisher.Publish(new Events.GameEvents.BonusClicked(BonusType.Mixer));
    }
    
    private void DescriptionCancelButtonClick() {
        EventPublisher.Publish(new Events.GameEvents.BonusDescriptionCancelButtonClicked());
    }

    /// <summary>
    /// One entry for each bonus slot; BonusType links the entry to the bonus it stands for.
    /// </summary>
    [Serializable]
    public class BonusData {
        public BonusType BonusType;
        public string SpriteName;
        public LangElement DescriptionElement;
        /// <summary>
        /// AvailableGroup and UnavailableGroup are switched on and off together, so exactly one of
        /// them is shown at a time.
        /// </summary>
        public GameObject AvailableGroup;
        public GameObject UnavailableGroup;
        public TextMeshController CountText;
        public TextMeshController UnavailableText;
    }
}
