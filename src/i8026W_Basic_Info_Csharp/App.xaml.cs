/*
 * Starts the UWP application. The constructor loads the XAML resources and subscribes to
 * suspension. Each normal launch reuses the Frame already set as the window content, or creates
 * one, then navigates it to MainPage with the launch arguments unless it already shows a page.
 * Prelaunch activations build the frame but do not navigate or activate the window.
 */
using System;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.ApplicationModel;
using Windows.ApplicationModel.Activation;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Navigation;

// 空白ページのアイテム テンプレートについては、https://go.microsoft.com/fwlink/?LinkId=234238 を参照してください

namespace i8026W_Basic_Info_Csharp
{
    /// <summary>
    /// アプリケーション固有の動作を提供して、既定のアプリケーション クラスを補完します。
    /// </summary>
    sealed partial class App : Application
    {
        /// <summary>
        /// シングルトン アプリケーション オブジェクトを初期化します。これは、実行される作成したコードの
        /// 最初の行であり、main() または WinMain() と論理的に等価です。
        /// </summary>
        public App()
        {
            this.InitializeComponent();
            this.Suspending += OnSuspending;
        }

        /// <summary>
        /// アプリケーションがエンド ユーザーによって通常どおり起動されたときに呼び出されます。他のエントリポイントは、
        /// アプリケーションが特定のファイルを開くために起動されたときなどに使用されます。
        /// </summary>
        /// <param name="e">起動要求とプロセスの詳細を表示します。</param>
        protected override void OnLaunched(Windows.ApplicationModel.Activation.LaunchActivatedEventArgs e)
        {
            // The 'as' cast yields null both on first launch and when the content is not a Frame,
            // so either case builds a new frame.
            Frame rootFrame = Window.Current.Content as Frame;

            // ウィンドウに既にコンテンツが表示されている場合は、アプリケーションの初期化を繰り返さずに、
            // ウィンドウがアクティブであることだけを確認してください
            if (rootFrame == null)
            {
                // ナビゲーション コンテキストとして動作するフレームを作成し、最初のページに移動します
                rootFrame = new Frame();

                // Subscribed before any navigation, so a failure on the first Navigate call
                // already reaches the handler.
                rootFrame.NavigationFailed += OnNavigationFailed;

                if (e.PreviousExecutionState == ApplicationExecutionState.Terminated)
                {
                }

                // ウィンドウに対しフレームを配置し、ウィンドウがアクティブであることを確認します
                Window.Current.Content = rootFrame;
            }

            // On a prelaunch the page and activation are skipped; a later user launch reaches this
            // method again, finds the existing frame and completes these steps.
            if (e.PrelaunchActivated == false)
            {
                // Only an empty frame is navigated, so a repeat launch keeps the page already
                // shown instead of stacking another MainPage.
                if (rootFrame.Content == null)
                {
                    // Navigation スタックが復元されない場合、最初のページに移動し、
                    // 必要な情報を新しいページに渡して、この構成を設定します
                    rootFrame.Navigate(typeof(MainPage), e.Arguments);
                }
                // 現在のウィンドウがアクティブであることを確認します
                Window.Current.Activate();
            }
        }

        /// <summary>
        /// 特定のページへの移動が失敗したときに呼び出されます
        /// </summary>
        /// <param name="sender">移動に失敗したフレーム</param>
        /// <param name="e">ナビゲーション エラーの詳細</param>
        void OnNavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            // Throwing here turns an unresolvable page into an unhandled exception whose message
            // carries the target page's full type name.
            throw new Exception("Failed to load Page " + e.SourcePageType.FullName);
        }

        /// <summary>
        /// アプリケーションの実行が中断されたときに呼び出されます。
        /// </summary>
        /// <param name="sender">中断要求の送信元。</param>
        /// <param name="e">中断要求の詳細。</param>
        private void OnSuspending(object sender, SuspendingEventArgs e)
        {
            var deferral = e.SuspendingOperation.GetDeferral();
            deferral.Complete();
        }
    }
}
