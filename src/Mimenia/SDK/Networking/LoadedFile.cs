using System.Collections.Generic;
using UnityEngine;

namespace Mimenia.SDK.Networking
{
    public enum FileParam
    {
        DESCR,
        URL,
    }

    /// <summary>
    /// A downloaded file: its texture and the values that came with it.
    /// </summary>
    public class LoadedFile
    {
        public readonly Texture asTexture;
        private readonly Dictionary<FileParam, string> values;

        public LoadedFile( Texture _texture, Dictionary<FileParam, string> _values )
        {
            asTexture = _texture;
            values = _values;
        }

        public string GetValue( FileParam _param )
        {
            return values[_param];
        }
    }
}
