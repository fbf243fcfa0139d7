/*
 * A list view that shows MirrorFile data in MirrorFileComponent rows, with all behavior taken from
 * its base.
 */
using Assets.Brabedex.Scripts.UI.ListViewCommon;
using Brabedex.Scripts.MirrorApp.FilesList;

namespace Brabedex.Scripts.PreviewApp.FilesList {
    public class 
        MirrorFilesListView : ListViewCustomBase
            <MirrorFileComponent, MirrorFile>
    {
        
    }
}
