/*
 * Code-behind for the category tree panel, routing tree selection, context-menu commands and group
 * checkboxes to the shared Licensing.Session state, DialogHelper prompts and EntryFactory changes.
 * Selecting a tree item sets the session's active folder, which the add-folder command uses as the
 * parent. Checking a group's checkbox adds the keywords of the folders that group collects to
 * Session.ActiveKeywords, and unchecking removes them. Deletions ask for confirmation first, and
 * adding a keyword is gated by the session limits.
 */
using Newtonsoft.Json.Linq;
using SketchmanStudio;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using TextInflate.Datas;
using TextInflate.Windows;

namespace TextInflate.Controls.MainUI
{
    /// <summary>
    /// Interaction logic for CategoryPanel.xaml
    /// </summary>
    public partial class CategoryPanel : UserControl
    {
        public CategoryPanel()
        {
            InitializeComponent();
        }
        private void treeCategories_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // The `as` cast yields null when the selected item is not a ParentItem, so such a
            // selection clears the active folder.
            Licensing.Session.ActiveFolder = e.NewValue as ParentItem;
        }

        private void addGroupClicked(object sender, RoutedEventArgs e)
        {
            DialogHelper.PromptNewGroup();
        }
        private void addFolderClicked(object sender, RoutedEventArgs e)
        {
            // The new folder is requested under the current active folder, and the returned value
            // then replaces the active folder.
            var retFolder = DialogHelper.PromptNewFolder(Licensing.Session.ActiveFolder);
            Licensing.Session.ActiveFolder = retFolder;
        }

        private void editGroup_Clicked(object sender, RoutedEventArgs e)
        {
            // If the sender is not a MenuItem or its Tag is not a ProductGroup, null is passed to
            // EditGroup.
            DialogHelper.EditGroup((sender as MenuItem)?.Tag as ProductGroup);
        }
        private void editFolder_Clicked(object sender, RoutedEventArgs e)
        {
            DialogHelper.EditFolder((sender as MenuItem)?.Tag as Folder);
        }
        private void addFolderInGroup_Clicked(object sender, RoutedEventArgs e)
        {
            // Unlike the edit handlers, the target comes from the owning ContextMenu's Tag rather
            // than the MenuItem's own Tag.
            var group = ((sender as MenuItem)?.Parent as ContextMenu)?.Tag as ParentItem;
            if(group != null)
            {
                DialogHelper.PromptNewFolder(group);
            }
        }

        private void groupChecked(object sender, RoutedEventArgs e)
        {
            var group = (sender as CheckBox)?.Tag as ProductGroup;
            if (group == null) return;
            List<Folder> checkedFolders = new List<Folder>();
            group.CollectFolders(checkedFolders);
            // Flattens the keywords of every collected folder into one list, built before
            // ActiveKeywords is changed.
            var keywords = checkedFolders.Select(x => x.Keywords).SelectMany(x => x).ToList();
            // The Contains check keeps each keyword once, e.g. folders holding [a, b] and [b, c]
            // with [a] already active add only b and c.
            foreach(var keyword in keywords)
            {
                if (!Licensing.Session.ActiveKeywords.Contains(keyword))
                {
                    Licensing.Session.ActiveKeywords.Add(keyword);
                }
            }
            updateActiveKeywords();
        }
        private void groupUnchecked(object sender, RoutedEventArgs e)
        {
            var group = (sender as CheckBox)?.Tag as ProductGroup;
            if (group == null) return;
            List<Folder> checkedFolders = new List<Folder>();
            group.CollectFolders(checkedFolders);
            var keywords = checkedFolders.Select(x => x.Keywords).SelectMany(x => x).ToList();
            foreach (var keyword in keywords)
            {
                // Because checking adds shared keywords only once, unchecking this group also
                // removes keywords that another checked group contributed.
                Licensing.Session.ActiveKeywords.Remove(keyword);
            }
            updateActiveKeywords();
        }
        private void updateActiveKeywords()
        {
        }


        private void deleteFolder_Clicked(object sender, RoutedEventArgs e)
        {
            var menuItem = sender as MenuItem;
            if (menuItem == null) return;
            var folder = menuItem.Tag as Folder;
            if (folder == null) return;
            // The localized prompt is followed by the folder name in quotes, and the folder is
            // deleted only on a Yes answer.
            var result = MessageBox.Show(StringLookup.__ds(@"+R/n8eL+Aw7pUPg7fMkhyzRVSGHi6hqxBeZPCTp0c2aHqTo4+5PJcw==")+ " \"" + folder.Name + "\"?", Properties.Resources.AppName, MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (result == MessageBoxResult.Yes)
            {
                EntryFactory.DeleteFolder(folder);
            }
        }
        private void deleteGroup_Clicked(object sender, RoutedEventArgs e)
        {
            var menuItem = sender as MenuItem;
            if (menuItem == null) return;
            var group = menuItem.Tag as ProductGroup;
            if (group == null) return;
            // Same confirmation flow as folder deletion, with the group name appended and deletion
            // only on Yes.
            var result = MessageBox.Show(StringLookup.__ds(@"+R/n8eL+Aw7pUPg7fMkhyzRVSGHi6hqxBeZPCTp0c2aDlda6EKd4zQ==") + " \"" + group.Name + "\"?", Properties.Resources.AppName, MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (result == MessageBoxResult.Yes)
            {
                EntryFactory.DeleteGroup(group);
            }
        }
        
        private void addKeyword_Clicked(object sender, RoutedEventArgs e)
        {
            var menuItem = sender as MenuItem;
            if (menuItem == null) return;
            var folder = menuItem.Tag as Folder;
            if (folder == null) return;
            // When the limit check fails, the click does nothing and no message is shown;
            // otherwise a keyword with fixed starting values is added to the folder.
            if(Licensing.Session.Limits.CanAddKeyword())
                EntryFactory.AddKeyword(folder, "new", "New keyword", "");
        }

        
    }
}
