/*
 * Keeps several ScrollViewers at the same scroll offsets through an attached Token property.
 * Setting Token on a ScrollViewer removes it from its old token's set and adds it to the new
 * one's. Each token listens to ScrollChanged on its members and copies the sender's vertical and
 * horizontal offsets to every other member. Viewers that share one token instance scroll together,
 * and setting a null token detaches a viewer.
 */
using WelmeLio.Core.Collections.Extras;
using System.Collections.Generic;
using System.Windows.Controls;

namespace DataEdit.WPFGUI.ViewWindow.PagePerRow.Extras {
    public class SynchronisedScroll {
        //-- Constants & Static Readonlys
        public static readonly System.Windows.DependencyProperty TokenProperty = System.Windows.DependencyProperty.RegisterAttached("Token", typeof(SynchronisedScrollToken), typeof(SynchronisedScroll), new System.Windows.PropertyMetadata(new System.Windows.PropertyChangedCallback(TokenChanged)));

        //-- Enums

        //-- Delegates

        //--Events

        //-- Variables 

        //-- Constructors

        //-- Methods: Loading & Saving

        //-- Methods: Database

        //-- Methods: Private & Protected

        //-- Methods: Public  
        public static SynchronisedScrollToken GetToken(ScrollViewer obj) {
            return (SynchronisedScrollToken)obj.GetValue(TokenProperty);
        }

        public static void SetToken(ScrollViewer obj, SynchronisedScrollToken value) {
            obj.SetValue(TokenProperty, value);
        }

        /// <summary>
        /// Targets that are not ScrollViewers are ignored, and an old or new value that is not a
        /// token is treated as none.
        /// </summary>
        private static void TokenChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e) {
            var DataGrid = d as ScrollViewer;
            var Old = e.OldValue as SynchronisedScrollToken;
            var New = e.NewValue as SynchronisedScrollToken;

            if (DataGrid != null) {
                // Unregister from the old token before registering with the new one, so a viewer
                // is never hooked to two tokens at once.
                Old?.unregister(DataGrid);
                New?.register(DataGrid);
            }
        }
        //-- Properties

        //-- Destructors

    } //Class ~ End

    public class SynchronisedScrollToken {
        //-- Constants & Static Readonlys
        private readonly HashSet<ScrollViewer> registeredScrolls =
            new HashSet<ScrollViewer>(ReferenceComparer<ScrollViewer>.Default);

        //-- Enums

        //-- Delegates

        //--Events

        //-- Variables 

        //-- Constructors
        public SynchronisedScrollToken() { }

        //-- Methods: Loading & Saving

        //-- Methods: Database

        //-- Methods: Private & Protected

        //-- Methods: Public 

        internal void unregister(ScrollViewer scroll) {
            // The handler is detached only if the viewer was actually in the set, so unregistering
            // twice is harmless.
            if (registeredScrolls.Remove(scroll)) {
                scroll.ScrollChanged -= ScrollChanged;
            }
        }

        internal void register(ScrollViewer scroll) {
            // HashSet.Add returns false for a duplicate, so registering the same viewer twice does
            // not subscribe the handler twice.
            if (registeredScrolls.Add(scroll)) {
                scroll.ScrollChanged += ScrollChanged;
            }
        }

        private void ScrollChanged(object sender, ScrollChangedEventArgs e) {
            var scrollOriginator = sender as ScrollViewer;

            foreach (var scroll in registeredScrolls) {
                if (scroll != scrollOriginator) {
                    // Comparing offsets first stops a feedback loop: for example, A scrolls to
                    // 120, B is moved to 120, and B's own ScrollChanged then finds A already at
                    // 120 and changes nothing.
                    if (scroll.VerticalOffset != scrollOriginator.VerticalOffset) {
                        scroll.ScrollToVerticalOffset(scrollOriginator.VerticalOffset);
                    }

                    if (scroll.HorizontalOffset != scrollOriginator.HorizontalOffset) {
                        scroll.ScrollToHorizontalOffset(scrollOriginator.HorizontalOffset);
                    }
                }
            }
        }
        //-- Properties

        //-- Destructors
    } //Class ~ End
} //Namespace ~ End
