/*
 * Models one form field and its dropdown data. Plain properties describe the field (type, required
 * flag, length and placeholder), and the selection setters turn a chosen option into JSON text in
 * DataInput. A plain combobox pick stores one Key/Value object. The Quan, Phuong and Duong pickers
 * form a chain: picking a Quan loads Phuong options, picking a Phuong loads Duong options, and
 * picking a Duong stores all three choices as a JSON array. The loads are async void calls on this
 * instance's own ConnectAPI, so a setter returns before its list arrives.
 */
using VelvoMex.Services.ApiConnect;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace VelvoMex.Models
{
    public class DVC_GetLstFields : ObservableProperty
    {
        /// <summary>
        /// Created in the constructor, so every field object has its own client.
        /// </summary>
        readonly ConnectAPI dichVuCongDb;
        public DVC_GetLstFields()
        {
            this.dichVuCongDb = new ConnectAPI();
        }

        /// <summary>
        /// -1 means no item is selected, which is also the value List.FindIndex returns when
        /// nothing matches.
        /// </summary>
        private int _phuongSelectIndex = -1;
        public int PhuongSelectIndex
        {
            get => _phuongSelectIndex;
            set => SetProperty(ref _phuongSelectIndex, value);
        }

        private int _duongSelectIndex = -1;
        public int DuongSelectIndex
        {
            get => _duongSelectIndex;
            set => SetProperty(ref _duongSelectIndex, value);
        }

        public long ID { get; set; }
        public string MaThuTuc { get; set; }
        public long FieldID { get; set; }
        public string MaField { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public bool? Required { get; set; }
        public int? MaxLength { get; set; }
        public int? TabIndex { get; set; }
        public string MethodAPI { get; set; }
        public string Desc { get; set; }
        public string PlaceHolder { get; set; }
        public string ValueCombo { get; set; }
        public string IDCombo { get; set; }

        public List<DVC_FieldCombobox> ComboboxData { get; set; }

        DVC_FieldCombobox _selectFieldCombobox;
        /// <summary>
        /// A null value is ignored, so the previous selection and DataInput stay as they were.
        /// Otherwise, for Key "5" and Value "A", DataInput becomes
        /// {"Key":"5","ID":null,"Value":"A"}, because ID is never set on this path.
        /// </summary>
        public DVC_FieldCombobox SelectFieldCombobox
        {
            get => _selectFieldCombobox;
            set
            {
                if (value != null)
                {
                    SetProperty(ref _selectFieldCombobox, value);
                    var RequestIDCombobox = new DVC_FieldCombobox_Param { Key = _selectFieldCombobox.Key, Value = _selectFieldCombobox.Value };
                    DataInput = JsonConvert.SerializeObject(RequestIDCombobox);
                }
            }
        }

        public List<DVC_FieldCombobox> ComboboxQuan { get; set; }

        List<DVC_FieldCombobox> _comboboxPhuong;
        public List<DVC_FieldCombobox> ComboboxPhuong
        {
            get => _comboboxPhuong;
            set => SetProperty(ref _comboboxPhuong, value);
        }
        List<DVC_FieldCombobox> _comboboxDuong;
        public List<DVC_FieldCombobox> ComboboxDuong
        {
            get => _comboboxDuong;
            set => SetProperty(ref _comboboxDuong, value);
        }

        DVC_FieldCombobox _selectCombobox_Quan;
        public DVC_FieldCombobox SelectCombobox_Quan
        {
            get => _selectCombobox_Quan;
            set
            {
                // The value is stored even when it is null, but only a non-null pick starts the
                // Phuong load.
                SetProperty(ref _selectCombobox_Quan, value);
                if (_selectCombobox_Quan != null)
                    GetDataCombobox_Phuong(_selectCombobox_Quan.Key);
            }
        }
        DVC_FieldCombobox _selectCombobox_Phuong;
        public DVC_FieldCombobox SelectCombobox_Phuong
        {
            get => _selectCombobox_Phuong;
            set
            {
                // Null is ignored here, so the earlier Phuong pick and its Duong list stay in
                // place.
                if (value != null)
                {
                    SetProperty(ref _selectCombobox_Phuong, value);
                    GetDataCombobox_Duong(_selectCombobox_Phuong.Key);
                }
            }
        }
        DVC_FieldCombobox _selectCombobox_Duong;
        public DVC_FieldCombobox SelectCombobox_Duong
        {
            get => _selectCombobox_Duong;
            set
            {
                SetProperty(ref _selectCombobox_Duong, value);
                // A null Duong or one with an empty Key sets DataInput to null. Otherwise the
                // array lists Quan, then Phuong, then Duong, and skips a level that has no pick.
                // With keys Q1, P2 and 7, DataInput holds three objects in that order; each Key
                // names the level and each ID holds the option key.
                if (_selectCombobox_Duong != null && !string.IsNullOrEmpty(_selectCombobox_Duong.Key))
                {
                    List<DVC_FieldCombobox_Param> _RequestDuong = new List<DVC_FieldCombobox_Param>();
                    if (_selectCombobox_Quan != null)
                    {
                        _RequestDuong.Add(new DVC_FieldCombobox_Param { Key = "Quan", ID = _selectCombobox_Quan.Key, Value = _selectCombobox_Quan.Value });
                    }
                    if (_selectCombobox_Phuong != null)
                    {
                        _RequestDuong.Add(new DVC_FieldCombobox_Param { Key = "Phuong", ID = _selectCombobox_Phuong.Key, Value = _selectCombobox_Phuong.Value });

                    }
                    _RequestDuong.Add(new DVC_FieldCombobox_Param { Key = "Duong", ID = _selectCombobox_Duong.Key, Value = _selectCombobox_Duong.Value });
                    DataInput = JsonConvert.SerializeObject(_RequestDuong);
                }
                else
                {
                    DataInput = null;
                }
            }
        }

        /// <summary>
        /// Rebuilds the Phuong list from the service, and a null reply leaves it empty. The Duong
        /// list is also reset to empty because its options came from the previous Phuong. On an
        /// exception, an attached debugger is paused and both lists keep their old contents.
        /// </summary>
        async void GetDataCombobox_Phuong(string maQuan)
        {
            try
            {
                List<DVC_FieldCombobox> FieldCombobox = new List<DVC_FieldCombobox>();
                var dataCall = await dichVuCongDb.GetDM_Phuong(maQuan);
                if (dataCall != null)
                {
                    foreach (var item in dataCall)
                    {
                        DVC_FieldCombobox _fcb = new DVC_FieldCombobox();
                        _fcb.Key = item.PhuongID;
                        _fcb.Value = item.TenPhuong;
                        FieldCombobox.Add(_fcb);
                    }
                }
                ComboboxPhuong = FieldCombobox;
                ComboboxDuong = new List<DVC_FieldCombobox>();
            }
            catch (Exception)
            {

                System.Diagnostics.Debugger.Break();
            }
        }

        /// <summary>
        /// Loads Duong options for the given Phuong, storing each DuongID in its string form as the
        /// Key. If DuongID_Selected is set, DuongSelectIndex points at the matching option: with
        /// "42" and keys "10" and "42" it becomes 1, and with no match it becomes -1. Exceptions
        /// are handled as in the Phuong load.
        /// </summary>
        async void GetDataCombobox_Duong(string maPhuong)
        {
            try
            {
                List<DVC_FieldCombobox> FieldCombobox = new List<DVC_FieldCombobox>();
                var dataCall = await dichVuCongDb.GetDM_Duong(maPhuong);
                if (dataCall != null)
                {
                    foreach (var item in dataCall)
                    {
                        DVC_FieldCombobox _fcb = new DVC_FieldCombobox();
                        _fcb.Key = item.DuongID.ToString();
                        _fcb.Value = item.TenDuong;
                        FieldCombobox.Add(_fcb);
                    }
                }
                ComboboxDuong = FieldCombobox;       
                if (!string.IsNullOrEmpty(DuongID_Selected))
                {
                    DuongSelectIndex = FieldCombobox.FindIndex(x => x.Key == DuongID_Selected);
                }
            }
            catch (Exception)
            {

                System.Diagnostics.Debugger.Break();
            }
        }
               
        /// <summary>
        /// Must equal the string form of a DuongID to match. It only takes effect when the Duong
        /// list next finishes loading.
        /// </summary>
        public string DuongID_Selected { get; set; }

        /// <summary>
        /// JSON text written by the selection setters. It holds one object or an array, depending
        /// on which setter ran last.
        /// </summary>
        public string DataInput { get; set; }
        public string MoTaNgan { get; set; }
        public int? SoThuTu { get; set; }
        public bool? IsBanVe { get; set; }
        public long? ReloadFieldID { get; set; }
        public string TenGroup { get; set; }
    }

    /// <summary>
    /// An observable list of fields that also carries a group title and a height value.
    /// </summary>
    public class DVC_LstFieldsGroup : System.Collections.ObjectModel.ObservableCollection<DVC_GetLstFields>
    {
        public string TenGroup { get; set; }
        public int HeightGroup { get; set; }
    }

    public class DVC_FieldCombobox
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// Key holds either the option key (plain combobox) or the level name Quan, Phuong or Duong
    /// (Duong chain); ID is filled only in the chain.
    /// </summary>
    public class DVC_FieldCombobox_Param
    {
        public string Key { get; set; }
        public string ID { get; set; }
        public string Value { get; set; }
    }
}
