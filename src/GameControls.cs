using UnityEngine;


namespace Assets.Scripts
{
    public class GameControls
    {
        //NOTE ПЕРВОЕ - Это главное нажатие в игре, когда совершается применение еды на аквариуме или касание активных объектов。
        private static bool GameplayTapPressed;
        //NOTE Для того, чтобы отделить сами нажатия, которые не в заблокированной зоне, и нажатия, которые вызвали действия。
        public static bool GameplayTapPressedAndWorks;
        //NOTE Симулирует GameplayTapPressed, нужно для того, чтобы запускать симуляции движений пальцем пользователя。
        private static bool SimulatedGameplayTapPressed;

        //NOTE ВТОРОЕ - Один из физических методов нажатия，не зависит от режима игры и его состояния。
        private static bool MouseLeftButtonPressed;
        private static bool MouseRightButtonPressed;
        private static bool MobileTapPressed;
        //NOTE TechnicalTapPressed - второй вид главного нажатия в игре, формируется из трёх вышестоящих способов нажатия。
        // в том числе для The Map и всех кнопок。
        public static bool TechnicalTapPressed = false;

        //NOTE Отвечает за отслеживание нажатий сразу после начала свайпа。
        private const float MaxEchoTapTime = 0.2f;
        public static float EchoTapTimeLeft;

        public static bool LastTechnicalTapInGuiButton;

        //NOTE Зона, в которой эхо-тапы не должны срабатывать для нижних свайпов。
        private static bool LastTapInForbiddenZone;
        private const float ForbiddenZoneForBottomSwipesSize = 0.04f;
        //NOTE Зона, в которой эхо-тапы не должны срабатывать для верхних свайпов。
        private const float ForbiddenZoneForTopSwipesSize = 0.015f;


        //===================================================================================
        public static void SetControlsSettings()
        {
            // The tap logic reads only the first touch and the mouse position, so extra fingers
            // are disabled.
            Input.multiTouchEnabled = false;
        }


        //===================================================================================
        public static void DetectControls()
        {
            //NOTE ESCAPE - аналог кнопки "Назад" на телефоне для ПК и редактора。
            if(Input.GetKeyDown(KeyCode.Escape))
            {
                bool buttonPressed = false;
                // Only the first matching Esc button is pressed, and the press and release happen
                // together in the same frame. Any button currently held, running GUI animation, or
                // disabled controls block every candidate.
                foreach(GameButton gb in GameButton.AllGameButtons)
                {
                    //NOTE Есть нажатая кнопка → эскейп с кнопкой исключён:
                    if(!Gameplay.ControlsTemporaryDisabled && GameButton.CurrentPressedButton == null && gb.IsEscButton && gb.GuiLayer >= GameGui.CurrentGuiLayer && !gb.Locked
                        && gb.gameObject.activeInHierarchy && (Gameplay.CurrentGuiAnimationProgress >= 1f || Gameplay.CurrentGuiAnimationProgress <= 0f))
                    {
                        gb.PressThisButton(false);
                        gb.ReleaseThisButton(false, true);
                        buttonPressed = true;
                        break;
                    }
                }

                //NOTE Это страховка для эскейпов!
                //NOTE Если подходящей кнопки не нашлось, то выходим из игры или возвращаемся на вкладку уровней:
                if(!buttonPressed)
                {
                    // Before the start button is pressed, or on the main tab at layer 0, Escape
                    // quits. Any other tab at layer 0 returns to Levels; otherwise nothing
                    // happens.
                    if(Main.StartGameButtonPressed == false)

                        Application.Quit();
                    else if(Gameplay.CurrentGameState == Gameplay.GameState.MainMenu && MainMenu.CurrentTab == MainMenu.Tabs.Levels && GameGui.CurrentGuiLayer == 0)
                        Application.Quit();
                    else if(Gameplay.CurrentGameState == Gameplay.GameState.MainMenu && MainMenu.CurrentTab != MainMenu.Tabs.Levels && GameGui.CurrentGuiLayer == 0)
                        MainMenu.SelectTab(MainMenu.Tabs.Levels);
                }
            }


            //NOTE Debug.
            if(Platform.InEditor())
            {
                //NOTE S PAUSE - полная пауза в игре и нормалное сняте с паузы。
                if(Input.GetKeyDown(KeyCode.S))
                {
                    // A zero speed counts as paused whatever caused it; resuming always restores
                    // the level speed, not any speed set earlier with the keypad.
                    if(GameTime.CurrentGameSpeed != 0f)
                    {
                        GameTime.NormalGameSpeed = 0f;
                        GameTime.CurrentGameSpeed = 0f;
                    }
                    else
                    {
                        GameTime.NormalGameSpeed = GameTime.LevelGameSpeed;
                        GameTime.CurrentGameSpeed = GameTime.LevelGameSpeed;
                    }
                }

                //NOTE X SAFE AREA - переключение теста боковых полей безопастности。
                if(Input.GetKeyDown(KeyCode.X))
                {
                    // Insets the test safe area by 50 pixels on each side.
                    DebugGame.CustomScreenSafeArea = new Rect(50, 50, Screen.width - 100, Screen.height - 100);
                    DebugGame.ToggleCustomSafeArea();
                }

                //NOTE O START TRAILER CASE - запускает сценарий для трейлера。
                if(Input.GetKeyDown(KeyCode.O))
                {
                    DebugGame.StartScenarioForTrailer();
                }

                //NOTE R RESTART LEVEL / BACK TO ZERO - перезапускает уровень。
                if(Input.GetKeyDown(KeyCode.R))
                {
                    if(Gameplay.CurrentGameState == Gameplay.GameState.Game)
                        DebugGame.RestartLevel();
                    else if(Gameplay.CurrentGameState == Gameplay.GameState.MainMenu)
                        DebugGame.ResetCurrentPartOfProgress();
                }

                //NOTE T ADD TICKETS - добавляет денег！
                if(Input.GetKeyDown(KeyCode.T))
                {
                    GameResources.ChangeTreasures(10000);
                }

                //NOTE H SUSHI HIDE/SHOW - прячет/показывает реакции суши (не меняя конфиг игрока)。
                if(Input.GetKeyDown(KeyCode.H))
                {
                    Main.PlayerState.SushiHintsEnabled = !Main.PlayerState.SushiHintsEnabled;
                    Gameplay.ChangeSushiHintsVisibility();
                }

                //NOTE Z DEBUG NEXT STEP - пропускает шаг обучения。
                if(Input.GetKeyDown(KeyCode.Z))
                {
                    DebugGame.SkipTutorialStep();
                }

                //NOTE L LOSE ALL HEARTS - отнимает все сердечки。
                //NOTE D - в игре отнимает все сердечки, в меню уменьшает золото。
                if(Input.GetKeyDown(KeyCode.L))
                {
                    DebugGame.LoseAllHearts();
                }
                if(Input.GetKeyDown(KeyCode.D))
                {
                    if(Gameplay.CurrentGameState == Gameplay.GameState.Game)
                    {
                        DebugGame.LoseAllHearts();
                    }
                    else
                    {
                        DebugGame.DecreaseGold();
                    }
                }

                //NOTE W - в игре добавляет монет, в меню открывает следующий уровень。
                if(Input.GetKeyDown(KeyCode.W))
                {
                    if(Gameplay.CurrentGameState == Gameplay.GameState.Game)
                    {
                        DebugGame.AddLotsOfCoins();
                    }
                    else if(Gameplay.CurrentGameState == Gameplay.GameState.MainMenu)
                    {
                        DebugGame.UnlockNextLevel();
                    }
                }

                //NOTE PAUSE - ставит на паузу редактор。
                if(Input.GetKeyDown(KeyCode.Pause))
                {
                    DebugGame.PauseEditor();
                }

                //NOTE KEYPAD +/- - меняет тайм-скейл。
                if(Input.GetKey(KeyCode.KeypadPlus))
                {
                    // The speed changes by 100 per second of holding, so this is frame-rate
                    // independent.
                    GameTime.ChangeNormalGameSpeed(100f * Time.deltaTime);
                    GameTime.CurrentGameSpeed = GameTime.NormalGameSpeed;
                }
                if(Input.GetKey(KeyCode.KeypadMinus))
                {
                    GameTime.ChangeNormalGameSpeed(-100f * Time.deltaTime);
                    GameTime.CurrentGameSpeed = GameTime.NormalGameSpeed;
                }

                //NOTE Q RANDOM PROGRESS - устанавливает случайных прогресс для меню。
                if(Input.GetKeyDown(KeyCode.Q))
                {
                    DebugGame.SetRandomProgress();
                }

                //NOTE G ADD GOLD - добавляет золото。
                if(Input.GetKeyDown(KeyCode.G))
                {
                    DebugGame.AddGold();
                }

                //NOTE L.CTRL + C - копирует текущий основной цвет палитры в буфер обмена в формате HsvColor.FromHsv(h,s,v)。
                if(Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.C))
                {
                    DebugGame.ClipboardColor = ColorPalettes.GetColor(ColorPalettes.ColorTypes.Background, GameGui.CurrentPalette);
                    float hue, sat, val;
                    Color.RGBToHSV(DebugGame.ClipboardColor, out hue, out sat, out val);
                    // Components are rounded to three decimals, e.g. hue 0.58333 becomes 0.583.
                    GUIUtility.systemCopyBuffer = "HsvColor.FromHsv("
                        + (Mathf.Round(hue * 1000f) / 1000f).ToString(System.Globalization.CultureInfo.InvariantCulture) + "f, " + (Mathf.Round(sat * 1000f) / 1000f).ToString(System.Globalization.CultureInfo.InvariantCulture) + "f, " + (Mathf.Round(val * 1000f) / 1000f).ToString(System.Globalization.CultureInfo.InvariantCulture) + "f)";
                    DebugGame.Log("Color copied in clipboard:\n" + GUIUtility.systemCopyBuffer);
                }

                //NOTE C DEBUG CONSOLE - открывает/закрывает дебаг консоль。
                if(Input.GetKey(KeyCode.LeftControl) == false && Input.GetKeyDown(KeyCode.C))
                {
                    if(Main.DebugConsole == null)
                        DebugGame.CreateDebugConsole();
                    else
                        Main.DebugConsole.SetActive(!Main.DebugConsole.activeSelf);
                }

                //NOTE L.CTRL + V PALETTE - напоминает, что для тестовой палитры нужно активировать DebugCustomPaletteColor。
                //NOTE ЗДЕСЬ НЕ ТОГГЛ!!!。
                if(Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.V))
                {
                    DebugGame.Log("To set custom palette, debug setting DebugCustomPaletteColor must be TRUE");
                }

                //NOTE V MOVIE - ставит/снимает видеосъёмку。
                if(Input.GetKey(KeyCode.LeftControl) == false && Input.GetKeyDown(KeyCode.V))
                {
                    DebugGame.ContinuousScreenshoting = !DebugGame.ContinuousScreenshoting;
                    if(DebugGame.ContinuousScreenshoting)
                    {
                        DebugGame.StartVideoScreenshoting();
                        DebugGame.Log("Continuous screenshoting started!");
                    }
                    else
                    {
                        DebugGame.Log("Continuous screenshoting stopped!");
                        Application.OpenURL("D://_Cytemexs/Cytemex_5_Developing/Unity3D/SUSHI_RIDE/Screenshots");
                    }
                }

                //NOTE P SCREENSHOT - делает скриншот в папку /Screenshots игрового проекта!
                if(Input.GetKeyDown(KeyCode.P))
                {
                    ScreenCapture.CaptureScreenshot("..\\Screenshots\\Screenshot__"
                        + System.DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture).Replace(':', '-').Replace('/','_').Replace(' ', '_')
                        + "__" + Time.time + ".png");
                    DebugGame.Log("Screenshot captured");
                    Application.OpenURL("D://_Cytemexs/Cytemex_5_Developing/Unity3D/SUSHI_RIDE/Screenshots");
                }
            }


            //NOTE ПК только! Проверяем нажатия кнопок мыши。
            if(Platform.PcBuild())
            {
                // Mouse state is latched on down/up events rather than polled, so ForceStopPress
                // can clear it until the next real down.
                if(Input.GetMouseButtonDown(0))
                {
                    MouseLeftButtonPressed = true;
                }

                if(Input.GetMouseButtonUp(0))
                {
                    MouseLeftButtonPressed = false;
                }

                if(Input.GetMouseButtonDown(1))
                {
                    MouseRightButtonPressed = true;
                }

                if(Input.GetMouseButtonUp(1))
                {
                    MouseRightButtonPressed = false;
                }
            }


            //NOTE Touch только！
            //NOTE МОБИЛЬНЫЙ ВАРИАНТ!
            //NOTE Простой мобильный метод, который сразу начинает захватывать всё，
            //NOTE что не перекрыто UI。Этим методом учитывается и отпускание пальца。
            if(Platform.MobileBuild())
            {
                if(Input.touchCount > 0)
                {
                    // Only the first touch is read. Moved and Stationary phases leave the flag
                    // unchanged, so a held finger stays pressed.
                    if(Input.touches[0].phase == TouchPhase.Began)
                    {
                        MobileTapPressed = true;
                    }
                    else if(Input.touches[0].phase == TouchPhase.Canceled
                        || Input.touches[0].phase == TouchPhase.Ended)
                    {
                        MobileTapPressed = false;
                    }
                }
            }


            //===============================================================================
            //NOTE Detect echo taps (second actions for continuous swipes) and tap states
            //NOTE from three physical types of taps (mouses left and right, touch)
            //NOTE Определяем эхо-нажатия или всплески (вторичные действия после основного нажатия) и реальные состояния нажатия из трёх физических состояний: 2 мыши и мобильный。
            DetectEchoTap();
            SetTapState();
            //===============================================================================
        }


        //NOTE Сбрасывает физические нажатия, чтобы после паузы они не обрабатывались。
        public static void ForceStopPress()
        {
            // Clearing these makes the next SetTapState see a release edge, so press-stopped
            // handlers run even though no physical release occurred.
            MobileTapPressed = false;
            MouseLeftButtonPressed = false;
            MouseRightButtonPressed = false;
        }


        //NOTE Эхо-тап - дополнительная таймерная задержка перед отслеживанием повторного нажатия。
        private static void DetectEchoTap()
        {
            // Counts the window down by real frame time; with MaxEchoTapTime of 0.2 at 60 fps the
            // retry lasts about 12 frames.
            if(EchoTapTimeLeft > 0f)
            {
                EchoTapTimeLeft -= Time.deltaTime;
                if(EchoTapTimeLeft <= 0f)
                {
                    DisableEchoTap();
                }
            }

            // While the window is open, the send is retried every frame, so an item that was not
            // ready at press time can still fly within 0.2 seconds; the first success closes the
            // window.
            if(EchoTapIsActive())
            {
                if(FoodSnakeScript.TryToSendItemInFlight())
                {
                    DisableEchoTap();
                }
            }
        }


        public static bool EchoTapIsActive()
        {
            return EchoTapTimeLeft > 0f;
        }
        private static void EnableEchoTap()
        {
            EchoTapTimeLeft = MaxEchoTapTime;
        }
        //NOTE Отключает эхо-тап。
        public static void DisableEchoTap()
        {
            EchoTapTimeLeft = 0f;
        }


        //NOTE Осуществляет вызов и завершение вызова нажатия。
        private static void SetTapState()
        {
            // Sampled every frame before the edge checks below, so TechnicalTapStarted and
            // GameplayTapStarted both see the zone of the current pointer position rather than the
            // previous frame's.
            LastTapInForbiddenZone = TapInForbiddenZone();

            //NOTE Реагирует, если нажатие произошло, TechnicalTapPressed:
            bool technicalTapWasPressed = TechnicalTapPressed;
            // Only the transition matters: TechnicalTapStarted and TechnicalTapStopped run once
            // per press edge, not every frame the finger is held.
            TechnicalTapPressed = MouseLeftButtonPressed || MouseRightButtonPressed || MobileTapPressed;
            if(technicalTapWasPressed != TechnicalTapPressed)
            {
                if(TechnicalTapPressed)
                {
                    // Set only on the press edge and kept for the whole press, so dragging off a
                    // button still keeps the gameplay tap suppressed until release.
                    LastTechnicalTapInGuiButton = TechnicalTapStarted();
                }
                else
                {
                    LastTechnicalTapInGuiButton = false;
                    TechnicalTapStopped();
                }
            }

            //NOTE Реагирует, если нажатие произошло, GameplayTapPressed:
            //NOTE Логика:
            //NOTE нажатие происходит когда (выполнен любой из нажатий = нажатие)
            //NOTE нажатие не попало в кнопку или скроллер LastTechnicalTapInGuiButton
            //NOTE и активно состояние Gameplay.CurrentGameState == Gameplay.GameState.Game
            //NOTE и не включена пауза Gameplay.GamePaused
            bool gameplayTapWasPressed = GameplayTapPressed;
            // Starts from the same raw OR as TechnicalTapPressed, then is cleared when the press
            // began on a GUI button or scroller, or outside active, unpaused gameplay. The
            // simulated flag is applied last so it overrides every one of those vetoes.
            GameplayTapPressed = MouseLeftButtonPressed || MouseRightButtonPressed || MobileTapPressed;
            if(LastTechnicalTapInGuiButton)
            {
                GameplayTapPressed = false;
            }
            if(Gameplay.CurrentGameState != Gameplay.GameState.Game || Gameplay.GamePaused)
            {
                GameplayTapPressed = false;
            }
            if(SimulatedGameplayTapPressed)
            {
                GameplayTapPressed = true;
            }

            //NOTE Реагирует, если нажатие произошло, GameplayTapPressed Started / Stopped:
            if(gameplayTapWasPressed != GameplayTapPressed)
            {
                if(GameplayTapPressed)
                {
                    GameplayTapStarted();
                }
                else
                {
                    GameplayTapStopped();
                }
            }
        }


        //NOTE Старт игрового нажатия: сразу отправляет предмет в полёт или включает эхо-тап。
        private static void GameplayTapStarted()
        {
            //NOTE Срабатывают все команды только если нет ForbiddenZone!
            if(!LastTapInForbiddenZone)
            {
                // Only reached for presses outside the forbidden zone, so this flag tells a press
                // that actually triggered actions from one that landed on the bottom edge.
                GameplayTapPressedAndWorks = GameplayTapPressed;

                Gameplay.SetButtonTapHintState(false);
                //NOTE Сбросить в ноль контроллер для долгих одинаковых тапов!
                FoodSnakeScript.ResetLongTapFeed();
                //NOTE Может сразу:
                bool result = FoodSnakeScript.TryToSendItemInFlight();
                //NOTE Включает эхо-таппинг, если не может:
                if(!result)
                    EnableEchoTap();

                GameGui.SetButtonTapPressAnimation(GameGui.ButtonTapAnimation.Pressed);
            }
        }


        public static void GameplayTapStopped()
        {
            // On release GameplayTapPressed is already false here, so this clears the "works"
            // flag; it runs even when the press had started in the forbidden zone.
            GameplayTapPressedAndWorks = GameplayTapPressed;

            // In the FeedOnePink tutorial step, if releasing leaves the character at index 1 short
            // of max satisfaction counting food still attached, time speed is set back toward the
            // level speed.
            if(Level.CurrentLevelIsTutorial() && Tutorial.CurrentTutorialStep == Tutorial.TutorialSteps.FeedOnePink)
            {
                // Assumes AllCharacters holds at least two entries during this tutorial step.
                Character character = Character.AllCharacters[1].GetComponent<Character>();
                int attachedNotUsedFood = character.NotUsedItemsAttachedNumber;

                if((character.Satisfaction + attachedNotUsedFood) < character.MaxSatisfaction)
                {
                    GameTime.SetTimeSpeed(0f, GameTime.LevelGameSpeed, 120f);
                }
            }

            GameGui.SetButtonTapPressAnimation(GameGui.ButtonTapAnimation.Unpressed);
        }


        //NOTE Запускает обработку нажатия по кнопкам и скроллерам。
        //NOTE MouseLeftButtonPressed = true / MouseRightButtonPressed = true / MobileTapPressed = true
        private static bool TechnicalTapStarted()
        {
            //NOTE Изменяет картинку курсора, начинает обработку нажатия на экран (касания / drag):
            CursorScript.ChangeCursorIcon(true);

            //NOTE Не в зоне бордюра экрана, не блокировано - определяем, есть ли в точке нажатия WorldButton/WorldScroller:
            if(!LastTapInForbiddenZone && !Gameplay.ControlsTemporaryDisabled)
            {
                // Uses Input.mousePosition on mobile too, which Unity fills from the first touch;
                // multi-touch is turned off in SetControlsSettings.
                Vector2 tapWorldPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                GameButton pressedButton = GameButton.CheckForButtonCollisions(tapWorldPosition);
                if(pressedButton != null)
                {
                    pressedButton.PressThisButton(false);
                }

                Scroller pressedScroller = null;
                // A button that sets DontStopScrollOnPress lets the scroller under it take the
                // same press as well, so a button inside a scrolling list can still be dragged.
                if(pressedButton == null || (pressedButton != null && pressedButton.DontStopScrollOnPress))
                {
                    //NOTE Если нужно, то проверяем на взаимодействия с WorldScrollers и исполняем его метод:
                    pressedScroller = Scroller.CheckForScrollerCollisions(tapWorldPosition);
                    if(pressedScroller != null)
                    {
                        pressedScroller.PressThisScroller();
                    }
                }
                // True when either a button or a scroller took the press; this becomes
                // LastTechnicalTapInGuiButton and keeps the press from reaching gameplay.
                return pressedButton != null || pressedScroller != null;
            }
            else
            {
                // A press in the forbidden zone or while controls are disabled hits no GUI, so it
                // counts as not in a GUI button.
                return false;
            }
        }
        //NOTE MouseLeftButtonPressed = false / MouseRightButtonPressed = false / MobileTapPressed = false
        private static void TechnicalTapStopped()
        {
            //NOTE Изменяет картинку курсора, заканчивает вычисление касания / drag:
            CursorScript.ChangeCursorIcon(false);

            // Releases whatever is still marked as pressed, even when the finger ended up away
            // from it.
            if(GameButton.CurrentPressedButton != null)
            {
                GameButton.CurrentPressedButton.ReleaseThisButton(false, false);
            }

            if(Scroller.CurrentPressedScroller != null)
            {
                Scroller.CurrentPressedScroller.ReleaseThisScroller();
            }
        }


        //NOTE Возвращает TRUE, если нажатие на мобильном произошло в Forbidden Zone внизу экрана。
        private static bool TapInForbiddenZone()
        {
            // Only mobile builds have the bottom forbidden zone; on PC this always returns false.
            if(Platform.MobileBuild())
            {
                // Pointer y is measured from the bottom in pixels; with a game field size of 2000
                // the zone is the lowest 80 pixels, where bottom-edge system swipes begin.
                if(Input.mousePosition.y <= GameScreen.GameFieldSize() * ForbiddenZoneForBottomSwipesSize)
                    return true;
            }
            return false;
        }


        //NOTE Сравнивает нажатия с safeArea экрана。
        private static bool TapOutsideSafeArea()
        {
            if(Input.mousePosition.y < (DebugGame.UseCustomScreenSafeArea ? DebugGame.CustomScreenSafeArea.y : Screen.safeArea.y)
            || Input.mousePosition.y > (DebugGame.UseCustomScreenSafeArea ? DebugGame.CustomScreenSafeArea.yMax : Screen.safeArea.yMax)
            || Input.mousePosition.x < (DebugGame.UseCustomScreenSafeArea ? DebugGame.CustomScreenSafeArea.x : Screen.safeArea.x)
            || Input.mousePosition.x > (DebugGame.UseCustomScreenSafeArea ? DebugGame.CustomScreenSafeArea.xMax : Screen.safeArea.xMax))
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        public static void SimulateGameplayTap(bool pressed)
        {
            SimulatedGameplayTapPressed = pressed;
        }
    }
}
