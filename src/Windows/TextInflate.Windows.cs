using System;

namespace TextInflate.Windows
{
    public class DialogHelper
    {
        public static Datas.ProductGroup PromptNewEntry()
        {
            TextEntryDialog dlg = new TextEntryDialog();
            dlg.Owner = System.Windows.Application.Current.MainWindow;
            if (dlg.ShowDialog().Value)
            {
                return Datas.EntryFactory.GetWordDataByWord(dlg.txtKeyword.Text.Trim());
            }
            return null;
        }

        public static void EditEntry(Datas.ProductGroup entry)
        {
            TextEntryDialog dlg = new TextEntryDialog();
            dlg.Owner = System.Windows.Application.Current.MainWindow;
            dlg.txtKeyword.Text = entry.Name;
            if (dlg.ShowDialog().Value)
            {
                entry.Name = dlg.txtKeyword.Text.Trim();
                entry.Save();
            }
        }

        public static Datas.Folder PromptNewSecret(Datas.ParentItem parent)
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

        public static void EditSecret(Datas.Folder folder)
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
