/*
 * Builds a home screen from two absolute layouts stacked on top of each other, with only one
 * visible at a time. buttonLayout holds a centered icon, and absoluteLayout holds a fan of seven
 * submenu images plus a corner menu icon. Tapping the central icon opens the fan and tapping the
 * corner icon closes it, both through ToggleMenu and the shared expanded flag. Tapping a submenu
 * image pushes the matching list page. SetupButtons must run before SetupLayouts because the
 * layouts add the images it creates, and leaving the page always resets to the centered icon.
 */
using System;
using Xamarin.Forms;
using NORLETO.Integra.Mobile.Core;

namespace NORLETO.Integra.Mobile.Pages
{
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// True while the fan in absoluteLayout is showing. ToggleMenu reads it to pick which
        /// layout to show, then flips it.
        /// </summary>
        bool expanded;

        /// <summary>
        /// Order matters: OnButtonClicked maps each index to a page, and OnAppearing places each
        /// image by the same index.
        /// </summary>
        Image[] Buttons;
        Image menubutton;

        Image imgButton;

        AbsoluteLayout absoluteLayout;
        AbsoluteLayout buttonLayout;

        public MainPage()
        {
            expanded = false;

            InitializeComponent();

            this.Title = Strings.app_name + " - " + AppCache.Instance.SiteId;

            //Setup Buttons
            SetupButtons();
            //Setup Layout
            SetupLayouts();

            //Set content
            StackLayout layout = new StackLayout();
            // Both layouts stay in the stack; only their IsVisible values decide which one shows.
            layout.Children.Add(absoluteLayout);
            layout.Children.Add(buttonLayout);
            Content = layout;
        }

        void SetupButtons()
        {
            //Submenu Buttons...
            Buttons = new Image[]
            {
                new Image { Source = "smenu_output"},
                new Image { Source = "smenu_input"},
                new Image { Source = "smenu_door"},
                new Image { Source = "smenu_schedule"},
                new Image { Source = "smenu_holiday"},
                new Image { Source = "smenu_home"},
                new Image { Source = "smenu_muster"},
            };

            // One recognizer is shared by all seven submenu images and the corner menu icon, so
            // OnButtonClicked tells them apart by comparing sender.
            TapGestureRecognizer tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += OnButtonClicked;
            for (int i = 0; i < Buttons.Length; i++)
            {
                Buttons[i].GestureRecognizers.Add(tapGesture);
            }

            //Menu button...
            menubutton = new Image { Source="norleto_icon", HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Start };
            menubutton.GestureRecognizers.Add(tapGesture);

            //Central button...          
            TapGestureRecognizer imgTap = new TapGestureRecognizer();
            imgTap.Tapped += ImgButton_Clicked;

            imgButton = new Image();
            imgButton.Source = "norleto_icon";
            imgButton.GestureRecognizers.Add(imgTap);
        }

        void SetupLayouts()
        {
            //Main Menu Page
            absoluteLayout = new AbsoluteLayout { VerticalOptions = LayoutOptions.FillAndExpand};
            foreach(Image button in Buttons)
            {
                absoluteLayout.Children.Add(button);
                AbsoluteLayout.SetLayoutFlags(button, AbsoluteLayoutFlags.PositionProportional);
            }

            //Add Menu Button to Main Menu Layout
            absoluteLayout.Children.Add(menubutton);
            AbsoluteLayout.SetLayoutFlags(menubutton, AbsoluteLayoutFlags.PositionProportional);
            // With PositionProportional, the point (0,1) puts the icon at the bottom-left corner,
            // while its 50x50 size stays in device units.
            AbsoluteLayout.SetLayoutBounds(menubutton, new Rectangle(0,1,50,50));

            // Hidden at start so the centered icon shows first, matching expanded being false.
            absoluteLayout.IsVisible = false;

            //Custom Menu page
            buttonLayout = new AbsoluteLayout { VerticalOptions = LayoutOptions.FillAndExpand};

            //add custom menu button
            buttonLayout.Children.Add(imgButton, new Rectangle(.5, .5, 100, 100), AbsoluteLayoutFlags.PositionProportional);
        }
        private void ImgButton_Clicked(object sender, EventArgs e)
        {
            ToggleMenu();
        }

        void OnButtonClicked(object sender, EventArgs e)
        {
            // Navigate to the requiered models from Integra API
            if (sender == Buttons[6])
            {
                Navigation.PushAsync(new AreaListPage());

            }
            else if (sender == Buttons[5])
            {
                Navigation.PushAsync(new CardListPage());
            }
            else if (sender == Buttons[4])
            {
                Navigation.PushAsync(new HolidayListPage());
            }
            else if (sender == Buttons[3])
            {
                Navigation.PushAsync(new ScheduleListPage());
            }
            else if (sender == Buttons[2])
            {
                Navigation.PushAsync(new DoorListPage());
            }
            else if (sender == Buttons[1])
            {
                Navigation.PushAsync(new InputListPage());
            }
            else if (sender == Buttons[0])
            {
                Navigation.PushAsync(new OutputListPage());
            }
            else if (sender == menubutton)
            {
                ToggleMenu();
            }
        }

        void ToggleMenu()
        {
            if (expanded)
            {
                // Collapsing: the centered icon comes back and the fan is hidden.
                buttonLayout.IsVisible = true;
                absoluteLayout.IsVisible = false;
            }
            else
            {
                buttonLayout.IsVisible = false;
                absoluteLayout.IsVisible = true;
            }
            expanded = !expanded;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
             
            //spread the buttons out
            double[] positionX = new double[] { 0.0, .175, .325, .425, .5, .55, .575 };
            double[] positionY = new double[] { 0.5, .525, .5875, .675, .775, .875, .975 };

            for (int i = 0; i < Buttons.Length; i++)
            {
                AbsoluteLayout.SetLayoutBounds(Buttons[i], new Rectangle(positionX[i], positionY[i], 40, 40));
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Forcing expanded to true makes ToggleMenu collapse, so the page always reopens
            // showing the centered icon.
            expanded = true;
            ToggleMenu();
        }
    }
}
