/*
 * Maps a save format to one of two loader instances, each created once and reused for every call.
 * Any other format throws NotImplementedException naming the format.
 */
using System;

namespace Dravonix
{
    class GameSaveLoaderFactory
    {
        readonly XMLGamsSaveLoader xmlLoader = new XMLGamsSaveLoader();
        readonly CodeGenGameDataLoader codegenGameDataLoader = new CodeGenGameDataLoader();

        public IGameSaveLoader GetLoader(object data, DravonixDataFormat format)
        {
            if (format == DravonixDataFormat.DATA_FORMAT_XML)
            {
                return xmlLoader;
            }
            else if(format == DravonixDataFormat.DATA_FORMAT_CODEGEN)
            {
                return codegenGameDataLoader;
            }

            throw new NotImplementedException(string.Format("Not supported format {0}", format));
        }
    }
}
