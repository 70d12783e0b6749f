/*
 * Shows a popup with details of one tournament: each time the page appears it asks the web API for
 * that tournament's data, turns the reply into a fixed list of label and value rows, and binds
 * that list to the page's list view. TourneyId and MyRank are public fields the caller must set
 * before the popup is shown, because the request and the position row read them. A close button
 * pops the top popup, and a dispose pattern releases a handle.
 */
using Microsoft.Win32.SafeHandles;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenraVel.Models;
using ZenraVel.UtilityClasses;
using ZenraVel.WebCall;

namespace ZenraVel.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TourneyInfo : PopupPage, IDisposable
    {
        public bool IsPageOpen = false;
        public string TourneyId;
        public string MyRank;
        /// <summary>
        /// Reused across appearances and cleared at the start of each load, so rows are not
        /// duplicated.
        /// </summary>
        private ObservableCollection<TourneyListClass> TourneyDatalist = new ObservableCollection<TourneyListClass>();
        private bool disposed = false;
        private SafeHandle handle = new SafeFileHandle(IntPtr.Zero, true);

        public TourneyInfo()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Reloads on every appearance. OnSetTourneyData is async void, so it runs without
            // being awaited and its errors are only logged.
            OnSetTourneyData();
        }

        public async void OnSetTourneyData()
        {
            try
            {
                TourneyDatalist.Clear();
                GetTourneyData _TourneyData = await GetTourneyInfoData();
                if (_TourneyData != null)
                {
                    TourneyDatalist.Add(new TourneyListClass() { HeaderName = "Tournament ID : ", Value = TourneyId });
                    TourneyDatalist.Add(new TourneyListClass() { HeaderName = "Type : ", Value = _TourneyData.Gametype });
                    TourneyDatalist.Add(new TourneyListClass() { HeaderName = "Limit : ", Value = _TourneyData.Limit });
                    TourneyDatalist.Add(new TourneyListClass() { HeaderName = "Turn Time : ", Value = _TourneyData.MoveTime });
                    TourneyDatalist.Add(new TourneyListClass() { HeaderName = "Time Bank : ", Value = _TourneyData.BonusTime });
                    // Drops the first five characters of MyRank, so a rank shorter than five
                    // characters throws and the catch leaves the list unbound. A null rank shows a
                    // dash.
                    TourneyDatalist.Add(new TourneyListClass() { HeaderName = "My Position : ", Value = MyRank != null ? MyRank.Substring(5) : "-" });
                    TourneyDatalist.Add(new TourneyListClass() { HeaderName = "Current Level : ", Value = _TourneyData.CurrentLevel });
                    TourneyDatalist.Add(new TourneyListClass() { HeaderName = "Next Level : ", Value = _TourneyData.NextLevel });
                    TourneyDatalist.Add(new TourneyListClass() { HeaderName = "Places Paid : ", Value = _TourneyData.CurrentPlacesPaid });
                    TourneyDatalist.Add(new TourneyListClass() { HeaderName = "Prize Pool : ", Value = _TourneyData.TotalPrize });
                    TourneyDatalist.Add(new TourneyListClass() { HeaderName = "Highest Stack : ", Value = _TourneyData.LargestStack });
                    TourneyDatalist.Add(new TourneyListClass() { HeaderName = "Average Stack : ", Value = _TourneyData.AverageStack });
                    // Binding happens only after all rows are added, and only when the fetch
                    // returned a non-null object.
                    TourneyInfoList.ItemsSource = TourneyDatalist;
                }
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog(string.Format("Hand TourneyInfo OnSetTourneyData() {0} {1}", Ex.Message, Ex.StackTrace));
            }
        }

        async Task<GetTourneyData> GetTourneyInfoData()
        {
            GetTourneyData ObjTourneyInfo = new GetTourneyData();
            try
            {
                TourneyLobbyFilter filter = new TourneyLobbyFilter()
                {
                    TourId = TourneyId
                };
                // A failed call or bad JSON is logged, and the empty instance created above is
                // returned instead. The caller then still builds rows, with unset values.
                ObjTourneyInfo = JsonConvert.DeserializeObject<GetTourneyData>(await WebServiceCall.GetDataFromAPI("GetTourneyInfoData", filter));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyInfo-GetTourneyInfoData " + ex.Message.ToString());
            }
            return ObjTourneyInfo;
        }

        void OnBtnClosePopup(object sender, EventArgs args)
        {
            // Pops only when some popup is open. PopAsync is not awaited.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync();
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false leaves the back press unhandled by this page.
            return false;
        }

        ~TourneyInfo()
        {
            Dispose();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated calls do nothing.
            if (disposed)
                return;

            if (disposing)
            {
                // The handle is released only on the disposing path.
                handle.Dispose();
            }

            disposed = true;
        }
    }
}
