/*
 * Request carrying the folders to create as a plain collection, with no JSON attributes on it.
 */
using System.Collections.Generic;
using Autodesk.Extensions.Json.Converters;
using Newtonsoft.Json;

namespace Autodesk.WipDm.Client.Entities
{
    public class CreateFoldersRequest : WipRequest
    {
        public ICollection<Folder> Folders { get; set; }
    }
}
