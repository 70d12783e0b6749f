using System;
using System.Linq;
using LanmeRen.Views.Lobby;
using Xamarin.Forms;
using Xunit;
using ZenraVel.Views.CommanPages;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZenraVel.Tests
{
    // The first screens in the build, built by their own InitializeComponent from their XAML and read off the device's screen.
    public class FirstScreensTests
    {
        static Phone.Phone Show(Func<View> screen) => Phone.Phone.Start(() => new Application { MainPage = new ContentPage { Content = screen() } });

        [Fact]
        public void NoInternetViewShowsTheTranslatedMessageAndARunningLoader()
        {
            using (var phone = Show(() => new NoInternetView()))
            {
                var screen = phone.Screen();
                Assert.Contains(screen, l => l.Contains("Label lblNoInternet \"No internet connection. Trying to reconnect...\""));
                Assert.Contains(screen, l => l.Contains("ActivityIndicator NoInternetPageLoder") && l.Contains("running"));
            }
        }

        [Fact]
        public void InfoLegendIconsShowsEachLegendLabelBesideItsIcon()
        {
            using (var phone = Show(() => new infoLegendicons()))
            {
                var screen = phone.Screen();
                Assert.Contains(screen, l => l.Contains("\"ICON LEGEND\""));
                var labels = phone.Elements().OfType<Label>().Skip(1).ToList();
                var icons = phone.Elements().OfType<Image>().ToList();
                Assert.Equal(13, labels.Count);
                Assert.Equal(labels.Count, icons.Count);
                var bounty = labels.Single(l => l.Text == "Bounty");
                var bountyIcon = icons.Single(i => Grid.GetRow(i) == Grid.GetRow(bounty) && Grid.GetColumn(i) == Grid.GetColumn(bounty) - 1);
                Assert.Equal("Icon_Bounty", ((FileImageSource)bountyIcon.Source).File);
                Assert.Contains(screen, l => l.Contains("Image") && l.Contains("label_r"));
            }
        }
    }
}
