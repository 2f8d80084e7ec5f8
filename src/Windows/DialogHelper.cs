using System;

namespace TextInflate.Windows
{
    public class DialogHelper
    {
        public static Datas.ProductGroup PromptNewGroup()
        {
            TextEntryDialog dlg = new TextEntryDialog();
            dlg.Owner = System.Windows.Application.Current.MainWindow;
            if (dlg.ShowDialog().Value)
            {
                return Datas.EntryFactory.CreateGroup(dlg.txtKeyword.Text.Trim());
            }
            return null;
        }

        public static void EditGroup(Datas.ProductGroup group)
        {
            TextEntryDialog dlg = new TextEntryDialog();
            dlg.Owner = System.Windows.Application.Current.MainWindow;
            dlg.txtKeyword.Text = group.Name;
            if (dlg.ShowDialog().Value)
            {
                group.Name = dlg.txtKeyword.Text.Trim();
                group.Save();
            }
        }

        public static Datas.Folder PromptNewFolder(Datas.ParentItem parent)
        {
            if (Datas.Licensing.Session.Limits.CanAddFolder())
            {
                TextEntryDialog dlg = new TextEntryDialog();
                dlg.Owner = System.Windows.Application.Current.MainWindow;
                if (dlg.ShowDialog().Value)
                {
                    return Datas.EntryFactory.CreateFolder(dlg.txtKeyword.Text.Trim(), parent);
                }
            }
            return null;
        }

        public static void EditFolder(Datas.Folder folder)
        {
            TextEntryDialog dlg = new TextEntryDialog();
            dlg.Owner = System.Windows.Application.Current.MainWindow;
            dlg.txtKeyword.Text = folder.Name;
            if (dlg.ShowDialog().Value)
            {
                folder.Name = dlg.txtKeyword.Text.Trim();
                folder.Save();
            }
        }
    }
}
