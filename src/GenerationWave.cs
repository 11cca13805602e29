using UnityEngine;

/// <summary>
/// One wave of the enemy generator: how many zombies it spawns, how many may stand on the ring at
/// once, the chance in percent that a spawn is a big zombie, the delay between spawns and the
/// mini-game kill count.
/// </summary>
public class GenerationWave
{
    private int _index;

    public int countDiedZombiesByMiniGame;
    public int countZombies;
    public int maxZombiesOnScene;
    public float percentAppearBigZombie;
    public float time;
    public int generatedZombies;

    public GenerationWave(int index)
    {
        _index = index;
        generatedZombies = 0;
    }

    /// <summary>
    /// Index order as the generator's config keys: 0 countDiedZombiesByMiniGame, 1 countZombies,
    /// 2 maxZombiesOnScene, 3 percentAppearBigZombie, 4 time. Counts are rounded to whole numbers.
    /// </summary>
    public void setValueByIndex(int index, float value)
    {
        switch (index)
        {
            case 0: countDiedZombiesByMiniGame = Mathf.RoundToInt(value); break;
            case 1: countZombies = Mathf.RoundToInt(value); break;
            case 2: maxZombiesOnScene = Mathf.RoundToInt(value); break;
            case 3: percentAppearBigZombie = value; break;
            case 4: time = value; break;
        }
    }
}
