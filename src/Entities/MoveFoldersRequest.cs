/*
 * Request holding a target URN, a collection of source folder URNs and a nullable
 * OverwritePolicies flag that can stay unset.
 */
using System.Collections.Generic;

namespace Autodesk.WipDm.Client.Entities
{
    public class MoveFoldersRequest : WipRequest
    {
        public string TargetUrn
        {
            get;
            set;
        }


        public bool? OverwritePolicies
        {
            get;
            set;
        }


        public ICollection<string> SourceFolderUrns
        {
            get;
            set;
        }
    }
}
