/*
 * Shows the modal name-entry dialog, owned by the main window, to create or rename product groups
 * and folders. The create methods return a new entry built by EntryFactory from the trimmed text,
 * or null on cancel. The edit methods write the trimmed name back and call Save.
 */
using System;

namespace TextInflate.Windows
{
    public class DialogHelper
    {
        public static Datas.ProductGroup PromptNewGroup()
        {
            TextEntryDialog dlg = new TextEntryDialog();
            dlg.Owner = System.Windows.Application.Current.MainWindow;
            // ShowDialog returns a nullable bool whose Value is true only when the dialog was
            // accepted.
            if (dlg.ShowDialog().Value)
            {
                return Datas.EntryFactory.CreateGroup(dlg.txtName.Text.Trim());
            }
            return null;
        }

        public static void EditGroup(Datas.ProductGroup group)
        {
            TextEntryDialog dlg = new TextEntryDialog();
            dlg.Owner = System.Windows.Application.Current.MainWindow;
            dlg.txtName.Text = group.Name;
            // The box is prefilled with the current name; nothing is changed or saved on cancel.
            if (dlg.ShowDialog().Value)
            {
                group.Name = dlg.txtName.Text.Trim();
                group.Save();
            }
        }

        public static Datas.Folder PromptNewFolder(Datas.ParentItem parent)
        {
            // When the session limits refuse another folder, no dialog is shown and null comes
            // back, just as on cancel.
            if (Datas.Licensing.Session.Limits.CanAddFolder())
            {
                TextEntryDialog dlg = new TextEntryDialog();
                dlg.Owner = System.Windows.Application.Current.MainWindow;
                if (dlg.ShowDialog().Value)
                {
                    return Datas.EntryFactory.CreateFolder(dlg.txtName.Text.Trim(), parent);
                }
            }
            return null;
        }

        public static void EditFolder(Datas.Folder folder)
        {
            TextEntryDialog dlg = new TextEntryDialog();
            dlg.Owner = System.Windows.Application.Current.MainWindow;
            dlg.txtName.Text = folder.Name;
            if (dlg.ShowDialog().Value)
            {
                folder.Name = dlg.txtName.Text.Trim();
                folder.Save();
            }
        }
    }
}
