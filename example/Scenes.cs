/*
 * Builds each named scene's objects for Engine: Program.Start sets Build as Engine's loader, so
 * Engine.Load calls it on an emptied scene and starts the new scripts after it returns. The Obj,
 * Add and Toggle helpers create named objects at set positions and parents. Menu, Map and Level
 * then wire those objects into the scripts' public fields. Prefab and Engine.KeepOut take
 * templates such as bullets, particles and enemy kinds back out of the scene, so these get no
 * Start or Update and are not shown, yet can still be handed to scripts.
 */
using System;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Unity's part: builds each scene the way its Unity scene would hold it, with the objects,
    /// tags, components and Inspector values the scripts look up or are given. Art, particles and
    /// sounds are blank placeholders; the scene files themselves are not written.
    /// </summary>
    public static class Scenes
    {
        public static void Build(string level)
        {
            // level0 is tested before the general prefix, so it alone gets Level(true) and with it
            // enemyPawner0. Any other name starting with "level", such as level3, gets
            // enemyPawner, and an unknown name throws.
            if (level == "menu") Menu();
            else if (level == "map") Map();
            else if (level == "level0") Level(true);
            else if (level.StartsWith("level")) Level(false);
            else throw new ArgumentException("No scene " + level);
        }

        static GameObject Obj(string name, float x, float y, float z, Transform parent = null)
        {
            GameObject g = new GameObject(name);
            g.transform.position = new Vector3(x, y, z);
            g.transform.parent = parent;
            return g;
        }

        static T Add<T>(string name, Transform parent = null) where T : Component, new()
        {
            // The new object takes the parent's x and gets y and z of zero; for example the shop's
            // list, under shopTr at x 100, sits at (100, 0, 0).
            return Obj(name, parent == null ? 0 : parent.position.x, 0, 0, parent).AddComponent<T>();
        }

        static UIStateToggleBtn Toggle(string name, Transform parent, params string[] states)
        {
            UIStateToggleBtn toggle = Add<UIStateToggleBtn>(name, parent);
            // The order of the states gives each one its StateNum, which Tap steps through and
            // wraps to 0 after the last.
            toggle.states = states;
            return toggle;
        }

        static Camera GuiCamera()
        {
            GameObject g = Obj("GUICamera", 0, 0, -10);
            g.tag = "GUICamera";
            return g.AddComponent<Camera>();
        }

        static void Menu()
        {
            Camera gui = GuiCamera();
            MenuControl menu = Add<MenuControl>("MenuControl");
            menu.tu1 = Obj("tu1", 0, 10, 0).transform;
            menu.tu2 = Obj("tu2", 0, 10, 0).transform;
            Add<MonsterHeadTry>("MonsterHead").GUICamera = gui;
        }

        /// <summary>Nine rank buttons of one map, states "0" to "5" (5 = locked).</summary>
        static UIStateToggleBtn[] Ranks(string group, out Transform groupTr)
        {
            groupTr = Obj(group, 0, 30, 0).transform;
            UIStateToggleBtn[] ranks = new UIStateToggleBtn[9];
            // Buttons are named group[i], and each has the states "0" to "5" in that order, so
            // SetToggleState(n) and the state named n agree.
            for (int i = 0; i < 9; i++)
                ranks[i] = Toggle(group + "[" + i + "]", groupTr, "0", "1", "2", "3", "4", "5");
            return ranks;
        }

        static void Map()
        {
            GuiCamera();
            GameObject host = Obj("MapSelect", 0, 0, 0);
            host.AddComponent<AudioSource>();
            MapSelect map = host.AddComponent<MapSelect>();
            map.mapLableNew = Obj("mapLableNew", 14, 3, 0).transform;
            map.mapLable1 = Obj("mapLable1", 14, 1, 0).transform;
            map.mapLable2 = Obj("mapLable2", 14, -1, 0).transform;
            map.mapLable3 = Obj("mapLable3", 14, -3, 0).transform;
            // Each call fills a rank array and, through out, the matching ranksTr field, so the
            // groups ranksTrNew and ranksTr1 to ranksTr3 each get nine buttons.
            map.rankBtnNew = Ranks("ranksTrNew", out map.ranksTrNew);
            map.rankBtn = Ranks("ranksTr1", out map.ranksTr1);
            map.rankBtn2 = Ranks("ranksTr2", out map.ranksTr2);
            map.rankBtn3 = Ranks("ranksTr3", out map.ranksTr3);
            map.bannerTr = Obj("bannerTr", 0, 30, 0).transform;
            map.startButton = Obj("startButton", 0, -4, 0);
            map.suoButton = Obj("suoButton", 0, -4, 0);
            // The eight states come in pairs, in the order given: index 0 is map0, index 1 is
            // map00, index 2 is map1, index 3 is map11, and so on.
            map.backGP = Toggle("backGP", null, "map0", "map00", "map1", "map11", "map2", "map22", "map3", "map33");
            map.autoAim = Toggle("autoAim", null, "on", "off");
            map.backTextRen = Add<MeshRenderer>("backTextRen");
            map.finalWave = Add<SpriteText>("finalWave");
            map.highestScore = Add<SpriteText>("highestScore");

            Transform shop = Obj("shopTr", 100, 0, 0).transform;
            map.shopTr = shop;
            map.list = Add<UIScrollList>("list", shop);
            // The list holds 17 items, so the select command accepts indexes 0 to 16.
            map.list.sceneItems = new GameObject[17];
            for (int i = 0; i < 17; i++)
                map.list.sceneItems[i] = Add<UIListItem>("list[" + i + "]", map.list.transform).gameObject;
            map.dialogTr = Obj("dialogTr", 100, 0, -1).transform;
            map.dialogNoMoneyTr = Obj("dialogNoMoneyTr", 0, 0, 2).transform;
            map.dialogRateGameTr = Obj("dialogRateGameTr", 100, 0, -1).transform;
            map.totalGoldTx = Add<SpriteText>("totalGoldTx", shop);
            map.BRNumTx = Add<SpriteText>("BRNumTx", shop);
            map.FireNumTx = Add<SpriteText>("FireNumTx", shop);
            map.WaveNumTx = Add<SpriteText>("WaveNumTx", shop);
            map.GreenNumTx = Add<SpriteText>("GreenNumTx", shop);
            map.SandanNumTx = Add<SpriteText>("SandanNumTx", shop);
            // The six bullet radio buttons share this parent, so setting one of them on clears the
            // other five.
            Transform bullets = Obj("bulletRadios", 100, 0, 0, shop).transform;
            map.YellowNumIcon = Add<UIRadioBtn>("YellowNumIcon", bullets).gameObject;
            map.BRNumIcon = Add<UIRadioBtn>("BRNumIcon", bullets).gameObject;
            map.FireNumIcon = Add<UIRadioBtn>("FireNumIcon", bullets).gameObject;
            map.WaveNumIcon = Add<UIRadioBtn>("WaveNumIcon", bullets).gameObject;
            map.GreenNumIcon = Add<UIRadioBtn>("GreenNumIcon", bullets).gameObject;
            map.SandanNumIcon = Add<UIRadioBtn>("SandanNumIcon", bullets).gameObject;
            map.suitIcon = Toggle("suitIcon", shop, "on", "off").gameObject;
            map.heartIcon = new GameObject[5];
            for (int i = 0; i < 5; i++) map.heartIcon[i] = Obj("heartIcon[" + i + "]", 100 + i, 2, 0, shop);
            map.bloodPrice = Add<SpriteText>("bloodPrice", shop);
            map.shopShow = Add<ShopControl>("shopShow", shop);
            map.shopShow.suitOwned = Obj("suitOwned", 100, 3, 0, shop);
            map.shopShow.lifeFull = Obj("lifeFull", 100, 4, 0, shop);
        }

        static GameObject Prefab(string name)
        {
            GameObject g = new GameObject(name);
            // KeepOut takes the new object back out of Engine.scene, so it runs no Start or Update
            // and Show does not list it.
            Engine.KeepOut(g);
            return g;
        }

        static void Level(bool firstMap)
        {
            GameObject mainCamera = Obj("MainCamera", 0, 20, 0);
            mainCamera.tag = "MainCamera";
            // Euler(90, 0, 0) turns the camera's forward (0, 0, 1) to (0, -1, 0), so from y 20 it
            // looks straight down onto the plane where the spawn points lie at y 0.
            mainCamera.transform.rotation = Quaternion.Euler(90, 0, 0);
            mainCamera.AddComponent<Camera>().orthographicSize = 6;
            GuiCamera();

            GameObject player = Obj("Player", 0, 0, 0);
            player.tag = "Player";
            player.AddComponent<PlayerCollision>();
            player.AddComponent<Collider>();
            // The gun is the player's child, half a unit ahead, with a muzzle flash 0.3 to each
            // side; the launcher on the gun uses the gun itself as gunflash.
            GameObject gun = Obj("gun", 0, 0, 0.5f, player.transform);
            Obj("L_muzzleFlash", -0.3f, 0, 0.9f, gun.transform).AddComponent<MeshRenderer>();
            Obj("R_muzzleFlash", 0.3f, 0, 0.9f, gun.transform).AddComponent<MeshRenderer>();
            MissileLauncher launcher = gun.AddComponent<MissileLauncher>();
            launcher.gunflash = gun.transform;
            Transform explosion = Prefab("explosion").transform;
            // The order of these names is the order of launcher.projectile, so a bullet's index
            // picks its prefab.
            string[] bulletNames = { "yellowBullet", "BRBullet", "fireBullet", "waveBullet", "greenBullet", "sandanBullet" };
            launcher.projectile = new Rigidbody[bulletNames.Length];
            for (int i = 0; i < bulletNames.Length; i++)
            {
                GameObject bullet = Prefab(bulletNames[i]);
                bullet.tag = "bullet";
                bullet.AddComponent<BoxCollider>().radius = 0.2f;
                PaodanMissile shell = bullet.AddComponent<PaodanMissile>();
                shell.explosion = explosion;
                // Damage rises by 5 per bullet kind: yellowBullet does 10, BRBullet 15, and so on
                // up to sandanBullet at 35.
                shell.harmDegree = 10 + 5 * i;
                shell.lifeTime = 0.25f;
                launcher.projectile[i] = bullet.AddComponent<Rigidbody>();
            }

            GameObject towers = Obj("Towers", 0, 0, 0);
            towers.AddComponent<TowerLauncher>();
            // Both towers start inactive; TowerLauncher.setTowerActive switches its object and
            // these children on.
            Obj("tower1", -3, 0, -3, towers.transform).active = false;
            Obj("tower2", 3, 0, -3, towers.transform).active = false;
            Obj("EZguiController", 0, 0, 0, Obj("PanelController", 0, 0, 0).transform).AddComponent<EZGUIControler>();

            Transform[] points = new Transform[5];
            // Each row is an x, z pair at y 0: the four corners at 10 or -10 on each axis and one
            // point at (2, 11).
            float[,] place = { { -10, 10 }, { 10, 10 }, { -10, -10 }, { 10, -10 }, { 2, 11 } };
            for (int i = 0; i < 5; i++) points[i] = Obj("pawnPoint" + i, place[i, 0], 0, place[i, 1]).transform;
            Transform[] kinds = new Transform[9];
            Transform particle = Prefab("dieParticleYellow").transform;
            Transform hit = Prefab("yellowHitParticle").transform;
            GameObject icon = Prefab("headIcon");
            icon.AddComponent<MeshRenderer>();
            for (int kind = 0; kind < 9; kind++)
            {
                // Built with new GameObject rather than Prefab because KeepOut follows children:
                // it is called only once the model child exists, so both leave the scene.
                GameObject enemy = new GameObject("enemy" + kind);
                enemy.tag = "enemys";
                enemy.AddComponent<Collider>().radius = 0.3f;
                enemyControllerYellow yellow = enemy.AddComponent<enemyControllerYellow>();
                // Speed rises 0.1 per kind, from 1 for enemy0 to 1.8 for enemy8; all kinds share
                // the same particles, icon and other values.
                yellow.enemySpeed = 1 + 0.1f * kind;
                yellow.bombReady = 1.5f;
                yellow.destroyTime = 1;
                yellow.bombHitRidus = 2;
                yellow.radius = 0.8f;
                yellow.dieParticleYellow = particle;
                yellow.yellowHitParticle = hit;
                yellow.headIcon = icon;
                yellow.bombSound = new AudioClip();
                Obj("model", 0, 0, 0, enemy.transform).AddComponent<Animation>();
                Engine.KeepOut(enemy);
                kinds[kind] = enemy.transform;
            }
            if (firstMap)
            {
                enemyPawner0 spawner = Add<enemyPawner0>("enemyPawner");
                spawner.pawnPoint = points;
                spawner.enemyKind = kinds;
            }
            else
            {
                enemyPawner spawner = Add<enemyPawner>("enemyPawner");
                spawner.pawnPoint = points;
                spawner.enemyKind = kinds;
            }
        }
    }
}
