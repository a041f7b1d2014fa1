/*
 * Event data for a failed ad load, holding only a settable Message.
 */
using System;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public AdFailedToLoadEventArgs()
        {
            

        }
        public string Message { get; set; }


    }
}
