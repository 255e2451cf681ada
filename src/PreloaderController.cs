/*
 * Holds the preloader's sprites and label, and calls RescaleBackground from an overridable Start.
 */
using UnityEngine;

public class PreloaderController : MonoBehaviour
{
    public tk2dSprite Background;
    public tk2dSprite [] LogoSprite;
    public TextMeshController LoadingLabel;

	protected virtual void Start()
	{
		RescaleBackground();
	}

    protected void RescaleBackground()
    {
    }
}
