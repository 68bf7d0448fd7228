using UnityEngine;
using Mimenia.SDK.Networking;

namespace Mimenia.SDK.BannerRouter
{
    public static class BannerRouter
    {
        /// <summary>
        /// Opens the link of the clicked banner.
        /// </summary>
        public static void click( LoadedFile _file )
        {
            Application.OpenURL( _file.GetValue( FileParam.URL ) );
        }
    }
}
