/*
 * Event data that carries a CustomNativeTemplateAd in its settable nativeAd property.
 */
using System;
using UnityEngine;
namespace GoogleMobileAds.Api
{
    public class CustomNativeEventArgs : EventArgs
    {
        public CustomNativeEventArgs()
        {


        }
        public CustomNativeTemplateAd nativeAd { get; set; }



    }
}
