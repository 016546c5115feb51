/*
 * Drives the needs systems in a built home scene and checks what the player sees and hears: hunger
 * wearing health down with heartbeats up to the game over, sleep draining into a blurred view and
 * a status tooltip, exhaustion forcing sleep, karma events moving the karma band, and the bars
 * blinking between old and new values. Each test first calls Home.Build, then sets the static need
 * values directly. Frames are stepped with explicit deltas so timed effects land at known moments.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class NeedsTests
    {
        /// <summary>
        /// Reads the TextMeshPro text on the object that Home.Get finds at a path such as
        /// "hearthImage/text".
        /// </summary>
        static string Txt(string path) => Home.Get(path).GetComponent<TMP_Text>().text;
        /// <summary>
        /// Gets a component of type T from the object at a path; Unity returns null when that
        /// object lacks the component.
        /// </summary>
        static T Comp<T>(string path) where T : Component => Home.Get(path).GetComponent<T>();

        [Fact]
        public void HungerWearsHealthDownWithHeartbeatsUntilTheGameEnds()
        {
            Home.Build();
            // The heart's AudioSource plays this tier-1 clip, and the playCount checks below count
            // those plays.
            Comp<HearthController>("hearthImage").soundTier1 = new AudioClip();
            // With hunger at zero and health at 20, the first loss must take exactly one point,
            // from 20 to 19, which the heart label shows as "-1".
            HungerController.hunger = 0;
            HealthController.health = 20;
            // Runs 0.05 s frames, up to 1000 of them, and stops at the first loss, so the next
            // asserts see a single tick and a single beat.
            Home.Until(() => HealthController.health < 20, 1000, 0.05f);
            Assert.Equal(19f, HealthController.health);
            Assert.Equal("-1", Txt("hearthImage/text"));
            var beat = Comp<AudioSource>("hearthImage");
            // One play for the one health point lost so far.
            Assert.Equal(1, beat.playCount);
            Home.Pass(80, 0.05f);                                // the next beat waits for the "-1"
            Assert.Equal(2, beat.playCount);
            Assert.Equal("tier1", Comp<Animator>("hearthImage").currentState);

            // Health keeps draining while hunger stays at zero; larger 0.5 s frames reach the
            // point where time is frozen, which is the game over.
            Home.Until(() => Time.timeScale == 0, 2000, 0.5f);
            // The game over shows on three sides: the hungry panel moved to y 0, its "end"
            // animation and a locked cursor.
            Assert.Equal(0f, Home.Get("hungryGameOver").transform.position.y);
            Assert.Equal("end", Comp<Animator>("hungryGameOver").currentState);
            Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
            Time.timeScale = 1;                                  // main.checkSpeed's next frame
            // Once time runs again, 80 more frames let the ending record which ending was seen and
            // set main.endingGame.
            Home.Pass(80);
            Assert.Equal("healthPostFbi", Comp<EndSeen>("endingGame").seen);
            Assert.True(main.endingGame);
        }

        [Fact]
        public void SleepDrainsIntoTirednessWithABlurredViewAndStatusShowsIt()
        {
            // Sleep starts at 61, one point above 60, so the wait below ends as soon as it crosses
            // into the tired range.
            Home.Build();
            SleepController.sleep = 61;
            Home.Until(() => SleepController.sleep < 60, 2000, 0.05f);
            // Two more frames let the bar's animator and the camera blur react to the new range.
            Home.Pass(2);
            Assert.Equal("aviso", Comp<Animator>("sleepForeground").currentState);   // section 2: tired
            Assert.True(Comp<UnityStandardAssets.ImageEffects.BlurOptimized>("MainCamera").enabled);
            // After 60 more frames the blur has grown past 2.5, and the fill sits between 0.58 and
            // 0.6, about sleep / 100 for a sleep of about 60.
            Home.Pass(60);
            Assert.True(Comp<UnityStandardAssets.ImageEffects.BlurOptimized>("MainCamera").blurSize > 2.5f);
            Assert.InRange(Comp<Image>("sleepForeground").fillAmount, 0.58f, 0.6f);

            // Pointing at the status icon fills the tooltip with the sleep value out of 100 and
            // places it at (1, 5, 0).
            EngineHost.Point(Home.Get("statusInfo1"));
            Home.Pass(1);
            Assert.Equal("60/100", Txt("statusInfoText"));
            Assert.Equal(new Vector3(1, 5, 0), Home.Get("statusInfo").transform.position);
            // Pointing at nothing parks the tooltip off screen at x 5000.
            EngineHost.Point(null);
            Home.Pass(1);
            Assert.Equal(5000f, Home.Get("statusInfo").transform.position.x);
        }

        [Fact]
        public void ExhaustionClosesTheEyesTiltsTheHeadAndKnocksThePlayerOut()
        {
            Home.Build();
            Home.Pass(2);
            // The eyelid manager hides the mouse object straight away, before any frame runs.
            Comp<TiredEffectManager>("parpados").setTired("veryHigh");   // what SleepController's exhausted penalty asks
            Assert.False(Home.Get("mouse").activeSelf);
            // The forced sleep has knockOut set and puts the sleep controller in its "sleeping"
            // mode, with the upper eyelid moved down to y -20.
            Home.Until(() => Home.Main.bedControllerComponent.isSleeping, 1000);
            Assert.True(Home.Main.bedControllerComponent.knockOut);
            Assert.Equal(-20f, Home.Get("parpadoSuperior").transform.position.y);   // eyes shut
            Assert.Equal("sleeping", Home.Main.sleepControllerComponent.mode);
            // 120 frames later the black screen shows its resting caption.
            Home.Pass(120);
            Assert.Equal("Resting...", Txt("blackScreen/blackScreenText"));
        }

        [Fact]
        public void KarmaEventsMoveTheKarmaBand()
        {
            Home.Build();
            Home.Pass(1);
            // One batch holds two events, run in order: modifyKarma by 7, then enableKarma. The
            // band text reads 57 afterwards, so karma started at 50.
            var ev = new UnityScript.Lang.Array(new Hashtable { { "type", "modifyKarma" }, { "q", 7 } }, new Hashtable { { "type", "enableKarma" } });
            Home.Main.events.processEvents(ev, Home.Main.getStory("empty"));
            Assert.Equal("57", Home.Get("karmaContainer/karmaText").GetComponent<TextMesh>().text);   // kept while disabled
            // Each band is a story var whose name carries the story id as a prefix; 57 sets band 4
            // in the "empty" story.
            Assert.Equal(true, Home.Main.getVar("empty_karma4"));
            ev = new UnityScript.Lang.Array(new Hashtable { { "type", "modifyKarma" }, { "q", -27 } });
            Home.Main.events.processEvents(ev, Home.Main.getStory("empty"));
            // 57 - 27 = 30, which sets band 1; band 3 stays unset, so a drop across bands does not
            // flag the bands it passes.
            Assert.Equal("30", Home.Get("karmaContainer/karmaText").GetComponent<TextMesh>().text);
            Assert.Equal(true, Home.Main.getVar("empty_karma1"));
            Assert.NotEqual(true, Home.Main.getVar("empty_karma3"));
            // The band's sprite is visible once enableKarma has run.
            Assert.True(Comp<SpriteRenderer>("karmaContainer").enabled);
        }
    

        [Fact]
        public void BarsBlinkBetweenTheOldAndNewValueThenShowTheNewOne()
        {
            Home.Build();
            Home.Pass(2);
            // Both changes add their argument: hunger 50 + 30 = 80 (fill 0.8) and sleep 80 + (-20)
            // = 60 (fill 0.6).
            HungerController.hunger = 50;
            SleepController.sleep = 80;
            // Both bars first show their old value, then blink, so the fill alternates before it
            // settles.
            Comp<HungerController>("hungerContainer").reduceHunger(30);   // eating
            Home.Main.sleepControllerComponent.reduceSleep(-20);           // a sleep penalty event
            var hunger = Comp<Image>("hungerForeground");
            var sleep = Comp<Image>("sleepForeground");
            for (int i = 0; i < 25; i++) EngineHost.Frame(0.035f);          // 0.84 s into the blink
            Assert.Equal(0.5f, hunger.fillAmount, 2);                       // the old value's turn
            Assert.Equal(0.8f, sleep.fillAmount, 2);
            // Two more frames cross the next toggle, and both fills switch to their new values.
            for (int i = 0; i < 2; i++) EngineHost.Frame(0.035f);
            Assert.Equal(0.8f, hunger.fillAmount, 2);
            // The sleep value itself is already 60, within 0.1.
            Assert.Equal(60f, SleepController.sleep, 1);
            Assert.Equal(0.6f, sleep.fillAmount, 2);
            // Each icon's label shows the signed change that was applied.
            Assert.Equal("+30", Txt("iconoPollo/text"));
            Assert.Equal("-20", Txt("iconoZ/text"));
        }
    }
}
