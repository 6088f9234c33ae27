/*
 * Keeps a remove-ads button in step with banner ads. When ads are shown it listens to AdsManager
 * banner events. It enables and places the button beside a displayed banner and disables it when
 * the banner hides or fails to load. The button is enabled only if StoreManager reports remove-ads
 * available. If the store config has not loaded yet, that check waits on ConfigLoaded through the
 * single stored _configLoaded handler. Clicks play a sound and raise RemoveAdsBtnClick.
 */
using System;
using UnityEngine;

/// <summary>
/// Removes ads button controller.
/// </summary>
public class RemoveAdsButtonController : MonoBehaviour
{
    public UIButtonAdv RemoveAdsButton;
    public Camera CurrentCamera;

    /// <summary>
    /// This is the pending ConfigLoaded handler, kept so it can be unsubscribed later; it is null
    /// until a banner shows before the config loads.
    /// </summary>
    private Action _configLoaded;
    private StoreManager _storeManager;

    public event Action RemoveAdsBtnClick;

    #region Monobehaviour functions

    private void Awake()
    {
        _storeManager = StoreManager.Instance;
        // The button starts disabled; with ShowAds false no handlers are added and it stays
        // disabled.
        RemoveAdsButton.Enabled = false;

        if (AdsManager.ShowAds)
        {
            AdsManager.BannerAdDisplayed += AdsManagerOnBannerAdDisplayed;
            AdsManager.BannerAdHide += AdsManagerOnBannerAdHide;
            AdsManager.FailedToLoadBanner += AdsManagerOnBannerAdHide;
            RemoveAdsButton.Clicked += OnRemoveAdsBtnClick;
        }
    }

    private void OnDestroy()
    {
        RemoveAdsButton.Enabled = false;
        // These removals run even if Awake added nothing, since removing a handler that was never
        // added has no effect.
        AdsManager.BannerAdDisplayed -= AdsManagerOnBannerAdDisplayed;
        AdsManager.BannerAdHide -= AdsManagerOnBannerAdHide;
        AdsManager.FailedToLoadBanner -= AdsManagerOnBannerAdHide;
        if (_configLoaded != null)
        {
            _storeManager.ConfigLoaded -= _configLoaded;
        }
    }
     
    #endregion

    #region Private methods

    private void AdsManagerOnBannerAdDisplayed(AdPivot adPivot, Vector2 buttonPos)
    {
        if (_storeManager.IsConfigLoaded)
        {
            if (_storeManager.IsRemoveAdsAvailable)
            {
                RemoveAdsButton.Enabled = true;
                this.DelayedStart(() => ChangeButtonPos(adPivot, buttonPos), 0.01f);
            }
        }
        else
        {
            // Only one pending handler is kept. A second display before the config loads
            // replaces the earlier handler.
            _storeManager.ConfigLoaded -= _configLoaded;
            _configLoaded = () => OnStoreConfigLoaded(adPivot, buttonPos);
            _storeManager.ConfigLoaded += _configLoaded;
        }        
    }

    private void OnStoreConfigLoaded(AdPivot adPivot, Vector2 buttonPos)
    {
        // The handler unsubscribes itself, so it runs once per pending banner display.
        _storeManager.ConfigLoaded -= _configLoaded;

        if (_storeManager.IsRemoveAdsAvailable)
        {
            RemoveAdsButton.Enabled = true;
            this.DelayedStart(() => ChangeButtonPos(adPivot, buttonPos), 0.01f);
        }
    }

    private void ChangeButtonPos(AdPivot adPivot, Vector2 buttonPos)
    {
        Vector2 newPos = new Vector2();
        // With a 200-wide background and a ratio of 2, width is 100, so left or centered pivots
        // move the point 50 right of buttonPos and right pivots move it 50 left; any other pivot
        // leaves newPos at zero.
        float width = RemoveAdsButton.Background.width/Assets.Scripts.Tools.Tools.NGUIScreenRatio;
        switch (adPivot)
        {
            case AdPivot.TopCentered:
            case AdPivot.TopLeft:
            case AdPivot.BottomCentered:
            case AdPivot.BottomLeft:
                newPos = buttonPos + new Vector2(width*0.5f, 0.0f);
                break;
            case AdPivot.TopRight:
            case AdPivot.BottomRight:
                newPos = buttonPos - new Vector2(width*0.5f, 0.0f);
                break;
        } 
        // newPos is treated as a screen point and converted to world space with CurrentCamera.
        RemoveAdsButton.transform.position = CurrentCamera.ScreenToWorldPoint(newPos);
    }

    private void AdsManagerOnBannerAdHide()
    {
        RemoveAdsButton.Enabled = false;
    }

    #endregion

    #region Support

    protected virtual void OnRemoveAdsBtnClick()
    {
        Audio.PlayButtonClick();

        if (RemoveAdsBtnClick != null)
        {
            RemoveAdsBtnClick();
        }
    }

    #endregion
}
