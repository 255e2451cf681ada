/*
 * Tracks bonus focus, selection and use; using a bonus on an item takes a callback.
 */
using System;

public interface IBonusesController
{
    bool IsBonusSelected { get; }
    bool IsBonusUsing { get; }
    void FocusBonus(BonusType bonusType);
    void SelectBonus(BonusType bonusType);
    void UnselectBonus();
    void UseBonusOnItem(BaseItem item, Action callback);
}
