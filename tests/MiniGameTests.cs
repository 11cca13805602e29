using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class MiniGameTests
{
    private readonly ITestOutputHelper _output;

    public MiniGameTests(ITestOutputHelper output)
    {
        _output = output;
    }

    [Fact]
    public void explore()
    {
        GameHost host = Launch.match();
        host.click("btnSkipTutorial");
        host.wait(2);
        GameModel model = GameFacade.instance.model;
        for (int i = 0; i < 60 && null == host.find("wrestlerMiniGame(Clone)"); i++)
        {
            if (model.player.selectedAttackIndex != 1) host.click("btnAttack2");
            UnitProxy target = model.units.Where(u => u.isZombie && !u.isOutOfRing && !u.isDied)
                .OrderBy(u => Vector3.Distance(u.position, model.player.position)).FirstOrDefault();
            if (null != target) host.tap(host.screenPointOf(target.transform.gameObject));
            host.wait(1);
            _output.WriteLine(i + ": died " + model.countDiedZombies + " byMini " + model.countDiedZombiesByMiniGame + " lives " + model.player.lives + " busy " + model.isBusy + " cam " + Camera.main.orthographicSize + " sel " + model.player.selectedAttackIndex + " target " + (target == null ? "-" : target.position.ToString()));
        }
        var arrows = Engine.liveObjects.Where(o => o.name == "miniGameArrow(Clone)").Select(o => o.transform.eulerAngles.z).ToList();
        _output.WriteLine("arrows " + string.Join(",", arrows));
        host.wait(6);
        _output.WriteLine(host.screen());
        foreach (float z in arrows)
        {
            Vector2 to = Mathf.Approximately(z, 270) ? new Vector2(840, 400) : Mathf.Approximately(z, 90) ? new Vector2(440, 400) : Mathf.Approximately(z, 180) ? new Vector2(640, 200) : new Vector2(640, 600);
            host.drag(new Vector2(640, 400), to);
            _output.WriteLine("lives " + model.player.lives + " max " + model.playerMaxLives);
        }
        host.wait(3);
        _output.WriteLine("after: lives " + model.player.lives + " max " + model.playerMaxLives + " mini " + (host.find("wrestlerMiniGame(Clone)") != null) + " cam " + Camera.main.orthographicSize + " byMini " + model.countDiedZombiesByMiniGame);
        _output.WriteLine(host.screen());
        _output.WriteLine(string.Join("\n", Launch.printed.ToString().Split('\n').Where(l => l.StartsWith("["))));
    }
}
