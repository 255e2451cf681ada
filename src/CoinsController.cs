using UnityEngine;

/// <summary>
/// Coins panel controller.
/// </summary>
public class CoinsController : TopPanelController
{
    /// <summary>
    /// The coins text.
    /// </summary>
    [SerializeField]
    private TextMeshController _coins;

    /// <summary>
    /// Updates the coins.
    /// </summary>
    /// <param name="value">Coins value.</param>
    public void UpdateCoins(int value)
    {
        _coins.SetText(value.ToString());
    }

    /// <summary>
    /// Raises the bank button click event.
    /// </summary>
    private void BankButtonClick()
    {
        EventPublisher.Publish(new Events.BankButtonClicked());
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
        // Shows the stored coins as soon as the panel starts.
        UpdateCoins(UserDataHolder.GetCoins());
    }
}
