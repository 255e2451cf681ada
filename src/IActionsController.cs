/*
 * Declares offer bookkeeping and two ways to try opening an offer window, each returning a bool
 * and taking an optional close callback.
 */
using System;

public interface IActionsController
{
    void ReportOfferPurchased(OfferType offerType);
    void IncreaseGamesCount();
    bool TryOpenActionWindow(ActionWindowCallReason callReason, Action onClosedCallback = null);
    bool TryOpenActionWindow(ActionWindowType actionType, ActionWindowCallReason callReason, bool tryOpenNextIfUnavailable, Action onClosedCallback = null);
}
