/*
 * Chooses the cell template a list uses for each item, based on a DVC_GetLstFields item's Type
 * and, for combobox fields, its MaField. The eight templates are built once in the constructor and
 * reused, so every call returns one of those same instances rather than creating new ones. Items
 * that are not DVC_GetLstFields, or whose Type matches no case, fall back to the default keyboard
 * template.
 */
using System;
using VelvoMex.Models;
using Xamarin.Forms;

namespace VelvoMex.Views.DichVuCong.NopHoSo.Templates
{
    public class DangKyHoSoTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Each field holds one shared template per cell type; being readonly, they are assigned
        /// only in the constructor.
        /// </summary>
        private readonly DataTemplate Default_KeyboardEntry;
        private readonly DataTemplate Email_KeyboardEntry;
        private readonly DataTemplate Numeric_KeyboardEntry;
        private readonly DataTemplate Telephone_KeyboardEntry;
        private readonly DataTemplate Text_KeyboardEntry;
        private readonly DataTemplate Combobox;
        private readonly DataTemplate Combobox_PhuongDuong;
        private readonly DataTemplate Combobox_QuanPhuongDuong;

        public DangKyHoSoTemplateSelector()
        {
            // Create Data Templates for each possible template type
            Default_KeyboardEntry = new DataTemplate(typeof(Default_KeyboardViewCell));
            Email_KeyboardEntry = new DataTemplate(typeof(Email_KeyboardViewCell));
            Numeric_KeyboardEntry = new DataTemplate(typeof(Numeric_KeyboardViewCell));
            Telephone_KeyboardEntry = new DataTemplate(typeof(Telephone_KeyboardViewCell));
            Text_KeyboardEntry = new DataTemplate(typeof(Text_KeyboardViewCell));
            Combobox = new DataTemplate(typeof(ComboboxViewCell));
            Combobox_PhuongDuong = new DataTemplate(typeof(PhuongDuongViewCell));
            Combobox_QuanPhuongDuong = new DataTemplate(typeof(QuanPhuongDuongViewCell));
        }

        /// <summary>
        /// Type and MaField are compared exactly and case-sensitively, so a Type of "text" matches
        /// no case and gets Default_KeyboardEntry.
        /// </summary>
        protected override DataTemplate OnSelectTemplate(object data, BindableObject container)
        {
            // The as cast yields null both for null data and for any other item type, which skips
            // straight to the default template.
            DVC_GetLstFields dvcField = data as DVC_GetLstFields;
            if (dvcField != null)
            {
                switch (dvcField.Type)
                {
                    case "Text":
                        return Text_KeyboardEntry;
                    case "Email":
                        return Email_KeyboardEntry;
                    case "Numeric":
                        return Numeric_KeyboardEntry;
                    case "Telephone":
                        return Telephone_KeyboardEntry;
                    case "Combobox":
                        // Two MaField codes get their own cells; any other code, including null,
                        // falls to the generic ComboboxViewCell.
                        switch (dvcField.MaField)
                        {
                            case "PhuongDuong":
                                return Combobox_PhuongDuong;
                            case "QuanPhuongDuong":
                                return Combobox_QuanPhuongDuong;
                            default:
                                return Combobox;
                        }
                }
            }
            // Reached for non-DVC_GetLstFields data and for a Type that is null or matches no
            // case.
            return Default_KeyboardEntry;
        }
    }
}
