/*
 * Shop slot that shows how a decoration is bought and raises the matching purchase event on click.
 * SwitchKind, run when Kind is set, stores the decoration's gain way and sets the caption. Pay2
 * and Pay4 get a fixed text without the coin icon; the coin gain ways get the coin price with the
 * icon. BtnClick uses the stored gain way to publish either a paid purchase by purchase ID or a
 * coin purchase by kind.
 */
using System;
using Events.Tree;
using Payment;
using TreeData;
using UnityEngine;
using Zenject;

namespace Tree
{
    public class TreeWindowShopButton : TreeDecorWindowButton
    {
        [Inject] private readonly IPaymentController _paymentController;
        [SerializeField] private TextMeshController _text;
        [SerializeField] private GameObject _coinsIcon;
        /// <summary>
        /// Stored by SwitchKind so that BtnClick can choose the event without another lookup.
        /// </summary>
        private TreeDecorGainWay _gainWay;
        
        protected override void SwitchKind(TreeDecorKind kind)
        {
            var data = _view.GetData(kind);
            if (data != null)
            {
                _gainWay = data.GainWay;
                switch (_gainWay)
                {
                    // The shop list excludes quest-only decorations, so these gain ways are logged
                    // rather than shown.
                    case TreeDecorGainWay.None:
                    case TreeDecorGainWay.QuestOnly:
                        Debug.LogException(new Exception($"TreeDecorWindowShopButton.{nameof(SwitchKind)}({kind}): \"{nameof(TreeDecorGainWay)}.{_gainWay}\" shouldn't ever happen."));
                        break;
                    case TreeDecorGainWay.Pay4:
                    case TreeDecorGainWay.Pay2:
                        var purchaseID = data.PurchaseID;
                        _text.SetText("观看视频");
                        _coinsIcon.SetActive(false);
                        break;
                    case TreeDecorGainWay.Coins500:
                    case TreeDecorGainWay.Coins300:
                    case TreeDecorGainWay.Coins200:
                    case TreeDecorGainWay.Coins100:
                        _text.SetText(data.CoinsPrice);
                        _coinsIcon.SetActive(true);
                        break;
                    case TreeDecorGainWay.Gift:
                        Debug.LogException(new Exception($"TreeDecorWindowShopButton.{nameof(SwitchKind)}({kind}): \"{nameof(TreeDecorGainWay)}.{_gainWay}\" shouldn't happen  this year (2016~2017)."));
                        break;
                    default:
                        Debug.LogException(new Exception($"TreeDecorWindowShopButton.{nameof(SwitchKind)}({kind}): \"{nameof(TreeDecorGainWay)}.{_gainWay}\" is not implemented."));
                        break;
                }
                return;
            }

            // Kinds without data hide the button and log instead of throwing.
            gameObject.SetActive(false);
            Debug.LogException(new Exception($"TreeDecorWindowShopButton.{nameof(SwitchKind)}({kind}): no data for this kind"));
        }

        protected override void BtnClick()
        {
            // Quest-only, gift and none gain ways publish nothing.
            switch (_gainWay)
            {
                case TreeDecorGainWay.Pay4:
                case TreeDecorGainWay.Pay2:
                    EventPublisher.Publish(new PayDecorEvent(_view.GetData(Kind).PurchaseID, true));
                    break;
                case TreeDecorGainWay.Coins500:
                case TreeDecorGainWay.Coins300:
                case TreeDecorGainWay.Coins200:
                case TreeDecorGainWay.Coins100:
                    EventPublisher.Publish(new BuyDecorEvent(Kind, true));
                    break;
                case TreeDecorGainWay.QuestOnly:
                    break;
                case TreeDecorGainWay.Gift:
                    break;
                case TreeDecorGainWay.None:
                    break;
            }
        }
    }
}
