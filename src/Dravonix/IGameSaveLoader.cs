/*
 * Reads or writes a data object using a folder path; with no access modifier, it is visible only
 * inside its assembly.
 */
using Dravonix;
using System.Xml.Serialization;

namespace Dravonix
{
    interface IGameSaveLoader
    {
        void Read(object data, string folder);
        void Write(object data, string folder);
    }
}
