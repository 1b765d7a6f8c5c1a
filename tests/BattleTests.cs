using System.Linq;
using Framework.Character;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class BattleTests
    {
        [Fact]
        public void StoryStageScratch()
        {
            Harness.Start();
            Commands.Wait(3f);
            GameManager.stage = 0;
            GameManager.Tutorial = 10;
            GameManager.heroesBattle = new[] { 0, 1, -1 };
            SceneManager.LoadScene("GamePlay");
            Engine.Tick(Commands.FrameTime);
            for (int i = 0; i < 10; i++)
            {
                Commands.Wait(1f);
                System.Console.WriteLine("t" + i + " enemies " + GameManager.AllEnemies.Count + " heroes " + GameManager.AllHeroes.Count + " time " + Object.FindObjectOfType<UIGamePlayTest>().curTimeBattle);
            }
            Actor hero = GameManager.AllHeroes[0].GetComponent<Actor>();
            foreach (GameObject e in GameManager.AllEnemies.ToArray())
            {
                hero.GetComponent<Framework.Damage.DamageDealer>().DealDamage(hero, e.GetComponent<Actor>(), 0);
                System.Console.WriteLine("hp " + e.GetComponent<Actor>().Health.CurrentHealth);
            }
            for (int i = 0; i < 15; i++)
            {
                Commands.Wait(1f);
                System.Console.WriteLine("t" + i + " enemies " + GameManager.AllEnemies.Count + " heroes " + GameManager.AllHeroes.Count + " wave " + Object.FindObjectOfType<SpawnEnemiesTest>().countWave + " coin " + GameManager.totalCoin + " exp " + GameManager.expHero[0]);
            }
        }
    }
}
