using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using TextInflate.Services;
using TextInflate.Services.Repositories;

namespace TextInflate.Datas
{
    /// <summary>
    /// The base of groups and folders: both hold folders.
    /// </summary>
    public class ParentItem : ObservableObject
    {
        public Guid id;
        public string name;
        public bool isActive;
        public ParentItem parent;

        public string Name
        {
            get { return name; }
            set { setProperty( ref name, value ); }
        }

        /// <summary>
        /// Read on first use and then kept, so the tree sees what is added and removed.
        /// </summary>
        public ObservableCollection<Folder> Folders
        {
            get
            {
                if ( _folders == null )
                {
                    _folders = new ObservableCollection<Folder>( FolderRepository.ListByParent( this ) );
                }
                return _folders;
            }
        }
        private ObservableCollection<Folder> _folders;

        /// <summary>
        /// Adds this item's folders and theirs, at every level.
        /// </summary>
        public void CollectFolders( List<Folder> folders )
        {
            foreach ( Folder folder in Folders )
            {
                folders.Add( folder );
                folder.CollectFolders( folders );
            }
        }
    }

    public class ProductGroup : ParentItem
    {
        public void Save()
        {
            GroupRepository.Save( this );
        }
    }

    public class Folder : ParentItem
    {
        public Guid parentId
        {
            get { return parent.id; }
        }

        /// <summary>
        /// Read on first use and then kept, so the active list finds the same objects again.
        /// </summary>
        public List<Keyword> Keywords
        {
            get
            {
                if ( _keywords == null )
                {
                    _keywords = KeywordRepository.ListByParent( this );
                }
                return _keywords;
            }
        }
        private List<Keyword> _keywords;

        public void Save()
        {
            FolderRepository.Save( this, parent );
        }
    }

    public class Keyword
    {
        public Guid id;
        public string keyword;
        public string description;
        public string fullText;
        public string type;
        public Folder folder;
    }

    /// <summary>
    /// Creates and deletes groups, folders and keywords, in the database and in the tree alike.
    /// Each list is read before the save, so a new item is not read back into it a second time.
    /// </summary>
    public static class EntryFactory
    {
        /// <summary>
        /// The groups shown in the tree, read once.
        /// </summary>
        public static ObservableCollection<ProductGroup> Groups
        {
            get
            {
                if ( _groups == null )
                {
                    _groups = new ObservableCollection<ProductGroup>( GroupRepository.GetAll() );
                }
                return _groups;
            }
        }
        private static ObservableCollection<ProductGroup> _groups;

        public static ProductGroup CreateGroup( string name )
        {
            ObservableCollection<ProductGroup> groups = Groups;
            var group = new ProductGroup() { id = Guid.NewGuid(), name = name };
            group.Save();
            groups.Add( group );
            return group;
        }

        /// <summary>
        /// A folder needs a group or folder to stand under: without one nothing is created.
        /// </summary>
        public static Folder CreateFolder( string name, ParentItem parent )
        {
            if ( parent == null ) return null;
            ObservableCollection<Folder> folders = parent.Folders;
            var folder = new Folder() { id = Guid.NewGuid(), name = name, parent = parent };
            folder.Save();
            folders.Add( folder );
            return folder;
        }

        public static void AddKeyword( Folder folder, string keyword, string description, string fullText )
        {
            List<Keyword> keywords = folder.Keywords;
            var entry = new Keyword() { id = Guid.NewGuid(), keyword = keyword, description = description, fullText = fullText, folder = folder };
            KeywordRepository.Save( entry, folder );
            keywords.Add( entry );
        }

        /// <summary>
        /// Deletes the folder with the folders below it and all their keywords.
        /// </summary>
        public static void DeleteFolder( Folder folder )
        {
            foreach ( Folder child in folder.Folders.ToList() )
            {
                DeleteFolder( child );
            }
            foreach ( Keyword keyword in folder.Keywords )
            {
                KeywordRepository.Delete( keyword.id );
                Licensing.Session.ActiveKeywords.Remove( keyword );
            }
            FolderRepository.Delete( folder.id );
            folder.parent.Folders.Remove( folder );
        }

        public static void DeleteGroup( ProductGroup group )
        {
            foreach ( Folder folder in group.Folders.ToList() )
            {
                DeleteFolder( folder );
            }
            GroupRepository.Delete( group.id );
            Groups.Remove( group );
        }
    }

    /// <summary>
    /// The session: what is selected and active, and the limits of an unlicensed copy.
    /// </summary>
    public class Licensing
    {
        public static Licensing Session { get; } = new Licensing();

        public ParentItem ActiveFolder { get; set; }

        public List<Keyword> ActiveKeywords { get; } = new List<Keyword>();

        public Limits Limits { get; } = new Limits();
    }

    /// <summary>
    /// Without a valid licence, at most 5 folders and 20 keywords in all.
    /// </summary>
    public class Limits
    {
        public bool CanAddFolder()
        {
            return LicenseChecker.IsLicenseValid() || FolderRepository.Count() < 5;
        }

        public bool CanAddKeyword()
        {
            return LicenseChecker.IsLicenseValid() || KeywordRepository.Count() < 20;
        }
    }
}
