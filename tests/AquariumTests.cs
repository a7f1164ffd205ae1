using System.Collections.Generic;
using System.Linq;
using TheFisher.Example;
using UnityEngine;
using Xunit;

namespace TheFisher.Tests
{
    public class AquariumTests
    {
        /// <summary>
        /// Full size of the box the fish must stay in, centred on the world origin, as InBox checks
        /// half of each side: 2 × 1 × 1.
        /// </summary>
        private static readonly Vector3 BoxSize = new Vector3(4f, 2f, 2f);

        /// <summary>
        /// One static slot is enough because Host disables parallel test runs, so tanks are built
        /// one after another.
        /// </summary>
        private static AquariumManager lastTank;

        /// <summary>
        /// The example's tank, loaded with the saved ZDO and past its first frame. The tank before it
        /// is destroyed, so that only this one's fish draw random numbers.
        /// </summary>
        private static (AquariumManager tank, GameObject food, Dictionary<string, GameObject> fish) Tank(ZDO saved, params string[] fishNames)
        {
            // Reading Host.Plugin runs Host's static constructor, so the plug-in is loaded and
            // ObjectDB is woken before the tank is built.
            _ = Host.Plugin;
            if (lastTank != null)
                StandInEngine.Destroy(lastTank.gameObject);
            // Set before Program.Tank so the ZNetView created there starts from this ZDO; the
            // loaded-tank test shows its fish flags become the shown fish.
            ZNetView.m_initZDO = saved;
            var tank = lastTank = Program.Tank(fishNames);
            // This frame runs Start and a first Update on the new behaviours before the test looks
            // at them.
            StandInEngine.Frame();
            // Inactive children are included, since fish not yet added are hidden; a name
            // appearing twice would make ToDictionary throw.
            var fish = tank.GetComponentsInChildren<Transform>(true).Where(child => fishNames.Contains(child.name));
            return (tank, tank.foodEffect, fish.ToDictionary(child => child.name, child => child.gameObject));
        }

        private static ZDO Saved(params string[] shownFish)
        {
            var zdo = new ZDO();
            // Each fish is stored as the bool key fish_<name>, the key UseItem is shown to set
            // when a fish is added.
            foreach (var name in shownFish)
                zdo.Set("fish_" + name, true);
            return zdo;
        }

        private static Humanoid Player() => new GameObject("Player").AddComponent<Humanoid>();

        private static ItemDrop.ItemData Give(Humanoid player, string itemName, int stack)
        {
            // The returned object is the one whose m_stack the tank lowers, so tests read the
            // stack from it.
            var item = new ItemDrop.ItemData { m_dropPrefab = Host.Db.GetItemPrefab(itemName), m_stack = stack };
            player.GetInventory().AddItem(item);
            return item;
        }

        /// <summary>
        /// Adds 1e-3 to each half side so that a fish clamped exactly onto a face still counts as
        /// inside.
        /// </summary>
        private static bool InBox(Vector3 position) =>
            System.Math.Abs(position.x) <= BoxSize.x / 2 + 1e-3 && System.Math.Abs(position.y) <= BoxSize.y / 2 + 1e-3 && System.Math.Abs(position.z) <= BoxSize.z / 2 + 1e-3;

        [Fact]
        public void HoverShowsTheTankAndItsKeysInEnglish()
        {
            var (tank, _, _) = Tank(null, "TF1Clownfish");
            Assert.Equal("Aquarium", tank.GetHoverName());
            Assert.Equal("Aquarium\n[<color=yellow><b>1-8</b></color>] Add fish\n[<color=yellow><b>Use</b></color>] Feed fish", tank.GetHoverText());
        }

        [Fact]
        public void UsingAFishItemAddsItsFishOnce()
        {
            var (tank, _, fish) = Tank(null, "TF1Clownfish", "TF2Boba");
            var player = Player();
            var clownfish = Give(player, "TF1Clownfish", 2);
            var barracuda = Give(player, "TF3Barracuda", 1);
            Assert.False(fish["TF1Clownfish"].activeSelf);

            // UseItem returns true for every handled use, even a refused one; only this first use
            // takes one fish from the stack, 2 → 1.
            Assert.True(tank.UseItem(player, clownfish));
            Assert.True(fish["TF1Clownfish"].activeSelf);
            Assert.False(fish["TF2Boba"].activeSelf);
            Assert.True(tank.GetComponent<ZNetView>().GetZDO().GetBool("fish_TF1Clownfish", false));
            Assert.Equal(1, clownfish.m_stack);
            Assert.Equal("Fish added to the aquarium!", player.m_shownMessages.Last());

            // fish_TF1Clownfish is already set, so the stack stays at 1.
            Assert.True(tank.UseItem(player, clownfish));
            Assert.Equal(1, clownfish.m_stack);
            Assert.Equal("This fish is already in the aquarium.", player.m_shownMessages.Last());

            // This tank has no TF3Barracuda child, so the item is refused and stays in the
            // inventory.
            Assert.True(tank.UseItem(player, barracuda));
            Assert.Contains(barracuda, player.GetInventory().GetAllItems());
            Assert.Equal("This aquarium has no place for that fish.", player.m_shownMessages.Last());

            // A tank made without the example's setup stays disabled, and both Interact and
            // UseItem return false on it.
            var bare = new GameObject("TheFisherTank_v1").AddComponent<AquariumManager>();
            Assert.False(bare.enabled);
            Assert.False(bare.Interact(player, false, false));
            Assert.False(bare.UseItem(player, clownfish));

            // On a tank that another player owns, the fish shows here too.
            var (othersTank, _, othersFish) = Tank(new ZDO { m_owner = 2L }, "TF1Clownfish");
            Assert.True(othersTank.UseItem(player, clownfish));
            Assert.True(othersFish["TF1Clownfish"].activeSelf);
        }

        [Fact]
        public void FedFishSwimToTheFoodCircleItAndSwimOn()
        {
            // The seed fixes the fishes' random paths, so the distance bounds below hold on every
            // run.
            Random.InitState(7);
            var (tank, food, fish) = Tank(Saved("TF1Clownfish", "TF1Bluetang"), "TF1Clownfish", "TF1Bluetang", "TF2Boba");
            var player = Player();
            // Two seconds of frames let the fish start swimming; the food's position is read
            // before anyone feeds.
            StandInEngine.Run(2f);
            var feedingPoint = food.transform.position;

            // With its second argument true, Interact returns false and the food stays hidden;
            // only the plain call feeds.
            Assert.False(tank.Interact(player, true, false));
            Assert.False(food.activeSelf);
            Assert.True(tank.Interact(player, false, false));
            Assert.True(food.activeSelf);
            Assert.Equal("You fed the fish.", player.m_shownMessages.Last());

            var shown = new[] { fish["TF1Clownfish"], fish["TF1Bluetang"] };
            // Both shown fish must be within 0.6 of the food at 5 s and again at 9 s after
            // feeding.
            StandInEngine.Run(5f);
            Assert.All(shown, one => Assert.InRange(Vector3.Distance(one.transform.position, feedingPoint), 0f, 0.6f));
            StandInEngine.Run(4f);
            Assert.All(shown, one => Assert.InRange(Vector3.Distance(one.transform.position, feedingPoint), 0f, 0.6f));
            var farthest = new float[shown.Length];
            // The next 250 frames (5 s, to 14 s after feeding) must take each fish more than 1
            // away from the food at some point.
            for (int frame = 0; frame < 250; frame++)
            {
                StandInEngine.Frame();
                for (int i = 0; i < shown.Length; i++)
                    farthest[i] = System.Math.Max(farthest[i], Vector3.Distance(shown[i].transform.position, feedingPoint));
            }
            Assert.All(farthest, distance => Assert.True(distance > 1f));
            // TF2Boba was not saved, so feeding does not show it.
            Assert.False(fish["TF2Boba"].activeSelf);

            // Fed again at 14 s, before it hides, the food stays 15 s more.
            Assert.True(food.activeSelf);
            Assert.True(tank.Interact(player, false, false));
            // After the first feeding the food would hide 1 s from now; it still shows 14.8 s
            // after the second feeding and is hidden by 15.2 s, so feeding restarts the 15 s.
            StandInEngine.Run(14.8f);
            Assert.True(food.activeSelf);
            StandInEngine.Run(0.4f);
            Assert.False(food.activeSelf);
        }

        [Fact]
        public void ALoadedTankShowsTheFishItSaved()
        {
            var (tank, _, fish) = Tank(Saved("TF2Boba"), "TF1Clownfish", "TF2Boba");
            Assert.True(fish["TF2Boba"].activeSelf);
            Assert.False(fish["TF1Clownfish"].activeSelf);
            var player = Player();
            tank.UseItem(player, Give(player, "TF2Boba", 1));
            Assert.Equal("This fish is already in the aquarium.", player.m_shownMessages.Last());
        }

        [Fact]
        public void FishSwimIdleAndStayInTheirBox()
        {
            Random.InitState(3);
            var (_, _, fish) = Tank(Saved("TF2Boba"), "TF2Boba");
            var boba = fish["TF2Boba"].transform;
            // Placed 4 above the top face; three frames later, Run(0.06) giving passes at 0, 0.02
            // and 0.04, it sits clamped at (0, 1, 0).
            boba.position = new Vector3(0f, 5f, 0f);
            StandInEngine.Run(0.06f);
            Assert.Equal(new Vector3(0f, BoxSize.y / 2, 0f), boba.position);
            // Three more frames move it off that point while it stays in the box.
            StandInEngine.Run(0.06f);
            Assert.True(InBox(boba.position));
            Assert.NotEqual(new Vector3(0f, BoxSize.y / 2, 0f), boba.position);

            // stillFor counts seconds without movement, 0.02 per frame; movedAfterIdling turns
            // true once the fish moves after having stood still for 2 s at some point.
            float travelled = 0f, stillFor = 0f, longestStill = 0f;
            bool movedAfterIdling = false;
            for (int frame = 0; frame < 3000; frame++)
            {
                var before = boba.position;
                StandInEngine.Frame();
                Assert.True(InBox(boba.position), $"{boba.position} left the box");
                float step = Vector3.Distance(before, boba.position);
                travelled += step;
                stillFor = step == 0f ? stillFor + 0.02f : 0f;
                longestStill = System.Math.Max(longestStill, stillFor);
                movedAfterIdling |= step > 0f && longestStill >= 2f;
            }
            // 3000 frames are 60 s, in which the fish must cover more than 20 units.
            Assert.True(travelled > 20f);
            Assert.True(movedAfterIdling);

            // A fish under an object whose ColliderArea child has a BoxCollider, but which is not
            // a tank, must log the error and disable itself on its next frame.
            var lost = new GameObject("Shelf");
            new GameObject("ColliderArea").AddComponent<BoxCollider>().transform.SetParent(lost.transform);
            var stray = new GameObject("TF1Lionfish");
            stray.transform.SetParent(lost.transform);
            var strayFish = stray.AddComponent<AquariumFish>();
            // Debug.LogError writes "[Error] " before the message on the console, which
            // Capture.Console collects for this frame.
            string output = Capture.Console(() => StandInEngine.Frame());
            Assert.Contains("[Error] [Fish] TF1Lionfish: swimArea não encontrada!", output);
            Assert.False(strayFish.enabled);
        }
    }
}
