/*
 * Builds and configures the scene objects for a match: it loads prefabs from the Resources
 * "prefabs/" folder, spawns particle effects, turns tagged scene objects into zombie, big-zombie
 * or player units, and fills each unit's attack lists from metadata. Static properties derive
 * layout scales, asset platform and texture quality from the screen size. Instance state is a
 * texture cache keyed by resource path, two lists of zombie textures already handed out, and a
 * first-enemy flag used when placing enemies. The units list and the player are read from
 * GameFacade's model on each access. dealloc nulls the collections, so texture lookups must happen
 * before it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GameFactory : IDealloc
{
    /// <summary>
    /// Filled lazily by textureByName when isKeeping is true, one entry per distinct path; cleared
    /// and nulled by dealloc.
    /// </summary>
    private Dictionary<string, Texture2D> _texturesMap;
    /// <summary>
    /// Holds every texture returned by zombieTexture, duplicates included. On a weak CPU, once it
    /// holds more than three entries, later calls pick from this list instead of loading.
    /// </summary>
    private List<Texture2D> _zombieTextures;
    /// <summary>
    /// Plays the same role as _zombieTextures, for wrestlerZombieTexture.
    /// </summary>
    private List<Texture2D> _wrestlerZombieTextures;

    /// <summary>
    /// Serialized world position where createPlayer spawns the player prefab.
    /// </summary>
    [SerializeField] private Vector3 _playerPosition = new Vector3(-0.84f,  0.35f, -6.58f);
    /// <summary>
    /// Base enemy spot. onZombieLeaveTribune mirrors its x to the zombie's side and keeps its z
    /// only for the first enemy; handleGeneratedZombie uses its x with a random sign.
    /// </summary>
    [SerializeField]
    private Vector3 _enemyPosition    = new Vector3(2.61f, 0f, -6.18f);
    /// <summary>
    /// Stays true until the first onZombieLeaveTribune call, which places that enemy nearer the
    /// centre at the fixed z.
    /// </summary>
    private bool _isFirstEnemy = true;
    

    public GameFactory()
    {
        _texturesMap = new Dictionary<string, Texture2D>();
        // A global static, rewritten each time a factory is constructed, from GameFacade.isWeakCpu
        // via isWeakCpu.
        GameConstants.USE_BLOOD_LAYER = !isWeakCpu;
        _zombieTextures = new List<Texture2D>();
        _wrestlerZombieTextures = new List<Texture2D>();
    }

    /// <summary>
    /// Reuses the scene object carrying the sound controller tag if one exists, otherwise
    /// instantiates prefabs/soundController. Either way its SoundController component is stored in
    /// the global values.
    /// </summary>
    public static void generateSoundController()
    {
        GameObject soundGameObject = GameObject.FindGameObjectWithTag(GameConstants.kSoundControllerTag);
        if (null == soundGameObject)
        {
            // Resources.Load returns the prefab asset itself; the next line makes a scene copy of
            // it.
            soundGameObject = (GameObject) Resources.Load("prefabs/soundController");
            soundGameObject = (GameObject) UnityEngine.Object.Instantiate(soundGameObject);
        }            

        GameFacade.globalValues.soundController = soundGameObject.GetComponent<SoundController>();
    }

    /// <summary>
    /// The name is relative to the prefabs folder, so "letter" loads prefabs/letter. Returns a new
    /// scene instance.
    /// </summary>
    public static GameObject generatePrefab(string name)
    {
        GameObject prefab = (GameObject) Resources.Load("prefabs/" + name);
        return (GameObject) UnityEngine.Object.Instantiate(prefab);
    }

    /// <summary>
    /// A null parent leaves the object at the scene root. A zero localPosition puts it at the
    /// parent's origin.
    /// </summary>
    public static GameObject createEmptyGameObject(string name, Transform parentTransform)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.parent = parentTransform;
        gameObject.transform.localPosition = Vector3.zero;
        return gameObject;
    }

    public static Vector3 backgroundScale
    {
        get
        {
            // Wide phones are checked first, so a wide phone that also counts as isPhone gets 1.5
            // by 1.4 rather than 1.3.
            if (GameFacade.isWidePhone)
            {
                return new Vector3( 1.5f, 1.4f, 1);
            }
            else if (isPhone || GameFacade.isIpad)
            {
                return new Vector3( 1.3f, 1.3f, 1);
            }
            return Vector3.one;
        }
    }

    public static string currentAssetPlatform
    {
        get
        {
            // Uses the first tk2d asset platform when the longer screen side is under 1280 pixels,
            // otherwise the last. For example, 1136x640 gives index 0 and 2048x1536 gives the last
            // entry.
            return Math.Max(Screen.width, Screen.height) < 1280 ? tk2dSystem.inst.assetPlatforms[0].name : tk2dSystem.inst.assetPlatforms[tk2dSystem.inst.assetPlatforms.Length-1].name;
        }
    }

    public static float miniGamePanelXScale
    {
        get
        {
            if (GameFacade.isWidePhone)
            {
                return 2.72f;
            }
            else if (isPhone)
            {
                return 2.3f;
            }
            else
            {
                return 2.2f;
            }
        }
    }

    public static float statisticsTextScale
    {
        get
        {
            return isPhone ? 1.5f : 1f;
        }
    }

    public static float lineXScale
    {
        get
        {
            if (GameFacade.isWidePhone)
            {
                return 1.34f;
            }
            else if (isPhone)
            {
                return 1.15f;
            }
            else
            {
                return 1f;
            }
        }
    }

    public static float textMeshScale
    {
        get
        {
            return isPhone ? 2 : 1;
        }
    }

    public static string achivementHighLightName
    {
        get
        {
            return isPhone ? "polosa_1" : "polosa";
        }
    }

    /// <summary>
    /// The values are texture sizes in pixels; casting to int gives the number used in folder names
    /// such as textures512.
    /// </summary>
    public enum GraphicsQuality { Low = 256, Middle = 512, High = 1024 }

    /// <summary>
    /// Order matters: iPad 1 or the editor forces Low even on a 2048 screen. Only a longer side of
    /// at least 2048 yields High, and every other path returns Low, so Middle is never produced
    /// here.
    /// </summary>
    public static GraphicsQuality graphicsQuality
    {
        get
        {
            if (GameFacade.isIpad1 || GameFacade.isEditor)
            {
                return GraphicsQuality.Low;
            }

            if (Math.Max(Screen.width, Screen.height) >= 2048)
            {
                return GraphicsQuality.High;
            }

            if (GameFacade.isAndroid || Math.Max(Screen.width, Screen.height) >= 1024)
            {
                return GraphicsQuality.Low;
            }
            return GraphicsQuality.Low;
        }
    }

    public static bool isPhone
    {
        get
        {
            // Uses the shorter side, so 1136x640 counts as a phone and 1024x768 does not.
            return Math.Min(Screen.width, Screen.height) <= 640;
        }
    }

    public static float buttonScaleOffset
    {
        get
        {
            // Returns 0.36 for wide phones, 0.3 for other phones and 0 otherwise.
            if (GameFacade.isWidePhone)
            {
                return 0.36f;
            }
            else
            {
                return isPhone ? 0.3f : 0;
            }
        }
    }

    public static GameObject generateAchivementItem()
    {
        // Phones get the larger item prefab; achivementItemHeight pairs with this, 0.8 versus 0.4.
        return isPhone ? generatePrefab("achivements/achivementItemBig") : generatePrefab("achivements/achivementItem");
    }

    public static float achivementItemHeight
    {
        get
        {
            return isPhone ? 0.8f : 0.4f;
        }
    }

    /// <summary>
    /// Each null check makes a repeated call a no-op. Afterwards textureByName, zombieTexture and
    /// wrestlerZombieTexture would dereference null collections.
    /// </summary>
    public void dealloc()
    {
        if (null != _texturesMap)
        {
            _texturesMap.Clear();
            _texturesMap = null;
        }

        if (null != _zombieTextures)
        {
            _zombieTextures.Clear();
            _zombieTextures = null;
        }

        if (null != _wrestlerZombieTextures)
        {
            _wrestlerZombieTextures.Clear();
            _wrestlerZombieTextures = null;
        }
    }

    public GameObject createGameoverAnimation()
    {
        return createPrefab("deathScene/wrestlerDeath");
    }

    public UnitProxy createUnitByGameObject(GameObject gameObject)
    {
        UnitProxy unit;
        // Each generator returns null unless the tag equals its own constant, so at most one
        // matches. A matching zombie generator also registers the unit and places it.
        unit = this.generateZombie(gameObject.transform, gameObject.tag);
        unit = unit == null ? this.generateBigZombie(gameObject.transform, gameObject.tag) : unit;
        unit = unit == null ? this.generatePlayer(gameObject.transform, gameObject.tag) : unit;
        if (unit == null)
        {
            // Any tag other than the three unit tags ends here.
            throw new Exception("No found unit for unit tag " + gameObject.tag + " (" + gameObject + ")");
        }
        return unit;
    }

    public GameObject generateEffect(string effectName, Vector3 position)
    {
        GameObject effect = this.createPrefab("effects/" + effectName);
        // Projects the world point to screen space through the main camera, then back into the
        // world through the effects camera. The effect then covers the same on-screen spot
        // although another camera draws it; the screen z carries the depth.
        position = GameFacade.instance.view.camMain.camera.WorldToScreenPoint(position);
        position = GameFacade.instance.view.camEffects.camera.ScreenToWorldPoint(position);
        effect.transform.position = position;
        return effect;
    }

    public GameObject generateEffect(string effectName, Vector3 position, Vector3 rotation)
    {
        GameObject effect = this.generateEffect(effectName, position);
        // The rotation is in Euler degrees and is applied after positioning.
        effect.transform.localEulerAngles = rotation;
        return effect;
    }

    public GameObject generateBloodEffect(string effectName, Vector3 position)
    {
        // Unlike generateEffect, this uses the world position directly and moves the whole
        // hierarchy onto GameConstants.GAME_LAYER.
        GameObject effect = this.createPrefab("effects/" + effectName);
        effect.setLayerRecursevly(GameConstants.GAME_LAYER);
        effect.transform.position = position;
        return effect;
    }

    public GameObject generateBloodEffect(string effectName, Vector3 position, Vector3 rotation)
    {
        GameObject effect = this.generateBloodEffect(effectName, position);
        effect.transform.localEulerAngles = rotation;
        return effect;
    }

    public void firstCreatePlayer()
    {
        // A null transform makes generatePlayer only set the player's transform (and reset the
        // selected attack when RESPAWN_ATTAKS is set). It then returns before registering the
        // unit, loading materials or building attacks.
        this.generatePlayer(null, GameConstants.kPlayerTag);
    }

    public Vector3 enemyPosition
    {
        get
        {
            return _enemyPosition;
        }
    }

    public GameObject createPrefab(string prefabName, Transform prefabTransform)
    {
        return this.instatiatePrefab(prefabName, prefabTransform);
    }

    public GameObject createPrefab(string prefabName)
    {
        return this.instatiatePrefab(prefabName);
    }

    public GameObject createPrefab(string prefabName, Vector3 position, Quaternion localRotation)
    {
        return this.instatiatePrefab(prefabName, position, localRotation);
    }

    public void createPlayer()
    {
        // Searching by tag prevents a second player; the prefab is spawned at _playerPosition with
        // the prefab's own rotation.
        if (null != GameObject.FindGameObjectWithTag(GameConstants.kPlayerTag))
        {
            Debug.LogWarning("twice createPlayer");
            return;
        }
        this.instatiatePrefab("units/wrestler", _playerPosition);
    }

    /// <summary>
    /// Turns a live zombie into a static copy parked under enemySlotsParent. It strips chunk
    /// physics, AI and unit behaviours, disables the collider, deactivates the object, swaps its
    /// shader and removes the trash can and blind effect children.
    /// </summary>
    public void putEnemyToZombiesSLot(GameObject zombie)
    {
        GameObject[] chunks = zombie.recursiveChildsContainsName("chunk", true);
        {
            foreach (GameObject chunk in chunks)
            {
                // Only chunks with a renderer lose their collider and rigidbody; the others are
                // left as they are.
                if (null == chunk.renderer)
                {            
                    continue;
                }

                // Object.Destroy on a component takes effect at the end of the current frame, not
                // immediately.
                UnityEngine.Object.Destroy(chunk.collider);
                UnityEngine.Object.Destroy(chunk.rigidbody);
            }
        }            

        UnityEngine.Object.Destroy(zombie.GetComponent<BlindAIBehaviour>());
        UnityEngine.Object.Destroy(zombie.GetComponent<TrashBlindAIBehaviour>());
        UnityEngine.Object.Destroy(zombie.GetComponent<AIBehaviour>());
        UnityEngine.Object.Destroy(zombie.GetComponent<UnitBehaviour>());
        zombie.collider.enabled = false;
        zombie.setActive(false);
        zombie.setShaderForLayer(Shader.Find("My/EnemyMo"), GameConstants.UNITS_LAYER);
        zombie.transform.parent = GameFacade.instance.view.enemySlotsParent;
        zombie.transform.localPosition = Vector3.zero;
        // Zeroes the first child's rotation so the parked copy faces the default direction
        // whatever pose it had.
        zombie.firstChildInObject(true).transform.localEulerAngles = Vector3.zero;

        GameObject trashCan = zombie.recursiveChildByName("trashCan", true);
        if (null != trashCan)
        {
            UnityEngine.Object.Destroy(trashCan);
        }

        GameObject blindEffect = zombie.recursiveChildByName("blindEffect", true);
        if (null != blindEffect)
        {
            UnityEngine.Object.Destroy(blindEffect);
        }
    }

    public void initTestEffects()
    {
        // Weak CPUs and iPad 1 get the lighter blood prefab.
        string bloodFileName = isWeakCpu || GameFacade.isIpad1 ? "bloodWithoutSprite" : "blood";
        GameObject effect = this.createPrefab("effects/bloods/" + bloodFileName);
        // Parenting under the HUD camera keeps the blood overlay fixed to the view.
        effect.transform.parent = GameFacade.instance.view.camHud.transform;
        if (GameFacade.isWidePhone)
        {
            effect.setXScale(2.1f);
        }
        GameFacade.instance.view.bloodBackground = effect;
        // Spawns one of each blood effect right after the background is set.
        this.initTestBloodEffect();
    }

    /// <summary>
    /// Recurses into children before handling the parent. It leaves active only nodes with a
    /// renderer or animation and deactivates the rest.
    /// </summary>
    private void setNotActiveNonReneders(Transform parent)
    {
        foreach (Transform child in parent)
        {
            this.setNotActiveNonReneders(child);
        }

        if (null != parent.renderer || null != parent.animation)
        {
            parent.gameObject.SetActive(true);
        }
        else
        {
            parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Depth first, it deactivates each node that has a renderer; nodes without one are left
    /// unchanged.
    /// </summary>
    private void setNotActiveReneders(Transform parent)
    {
        foreach (Transform child in parent)
        {
            this.setNotActiveReneders(child);
        }

        if (null == parent.renderer)
        {
            return;
        }
        parent.gameObject.SetActive(false);
    }

    public void buildRopes()
    {
        // Rebuilds every Rope2 found in the scene.
        Rope2[] ropes = (Rope2[]) UnityEngine.Object.FindSceneObjectsOfType(typeof(Rope2));
        foreach (Rope2 rope in ropes)
        {
            rope.RebuildRope();
        }
    }

    public Transform createLetter(char c)
    {
        Transform letter = this.instatiatePrefab("letter").transform;
        // The prefab needs a TextMesh on its root, or GetComponent returns null and setting text
        // throws.
        letter.GetComponent<TextMesh>().text = c.ToString();
        return letter;
    }

    /// <summary>
    /// Rebuilds unit.attacks from metadata: it clears the list, makes one attack per entry, sorts
    /// by each attack's index and renumbers from 0. For example, indices 5, 2, 9 become 1, 0, 2.
    /// List.Sort is unstable, so equal indices may end in either order.
    /// </summary>
    public void addAttacksToUnit(UnitProxy unit)
    {
        List<BaseAttack> attacks = unit.attacks;
        attacks.Clear();

        foreach (AttackMetadata attackRaw in unit.metadata.attacks.Values)
        {
            attacks.Add(this.attackByMetadata(unit, attackRaw));
        }

        attacks.Sort(delegate(BaseAttack attack1, BaseAttack attack2)
        {
            return attack1.index.CompareTo(attack2.index);
        }
        );
        int offsetIndex = 0;
        foreach (BaseAttack baseAttack in attacks)
        {
            baseAttack.index = offsetIndex++;
            // A distance whose x and y are both zero counts as unset and gets the default; a zero
            // x with a nonzero y is kept.
            if (baseAttack.attackDistance1.x == 0)
            {
                if (baseAttack.attackDistance1.y == 0)
                {
                    baseAttack.attackDistance1 = new Vector3(0.8f, 0.5f, 0.3f);
                }
            }
            if (baseAttack.attackDistance2.x == 0)
            {
                if (baseAttack.attackDistance2.y == 0)
                {
                    baseAttack.attackDistance2 = new Vector3(1, 0.5f, 0.4f);
                }
            }
            // A zero respawn time becomes 1.
            if (baseAttack.respawnTime == 0)
            {
                baseAttack.respawnTime = 1;
            }
            // Only flash, cage and firework attacks get their respawn reset when built; rope
            // attacks skip this step.
            if (((baseAttack is FlashAttack || baseAttack is CageAttack) || baseAttack is FireworkAttack))
            {
                baseAttack.resetRespawn();
            }
        }
    }

    /// <summary>
    /// Does the same as addAttacksToUnit for ropeAttacks and metadata.ropeAttacks, without the
    /// respawn reset.
    /// </summary>
    public void addRopeAttacksToUnit(UnitProxy unit)
    {
        List<BaseAttack> attacks = unit.ropeAttacks;
        attacks.Clear();

        foreach (AttackMetadata attackRaw in unit.metadata.ropeAttacks.Values)
        {
            attacks.Add(this.attackByMetadata(unit, attackRaw));
        }

        attacks.Sort(delegate(BaseAttack attack1, BaseAttack attack2) {
            return attack1.index.CompareTo(attack2.index);
        }
        );
        int offsetIndex = 0;
        foreach (BaseAttack baseAttack in attacks)
        {
            baseAttack.index = offsetIndex++;
            if (baseAttack.attackDistance1.x == 0)
            {
                if (baseAttack.attackDistance1.y == 0)
                {
                    baseAttack.attackDistance1 = new Vector3(0.8f, 0.5f, 0.3f);
                }
            }
            if (baseAttack.attackDistance2.x == 0)
            {
                if (baseAttack.attackDistance2.y == 0)
                {
                    baseAttack.attackDistance2 = new Vector3(1, 0.5f, 0.4f);
                }
            }
            if (baseAttack.respawnTime == 0)
            {
                baseAttack.respawnTime = 1;
            }
        }
    }

    public Shader loadShader(string shaderName)
    {
        return (Shader) Resources.Load("shaders/" + shaderName);
    }

    /// <summary>
    /// Compares the metadata className with each listed type's simple Name, case-sensitive and
    /// without a namespace. A match is created via ClassUtils with the (unit, metadata) arguments;
    /// no match falls back to a plain BaseAttack. For example, "SuplexAttack" gives a SuplexAttack
    /// and an unlisted name gives a BaseAttack.
    /// </summary>
    private BaseAttack attackByMetadata(UnitProxy sourceUnit, AttackMetadata attackMetaData)
    {
        Type[]     nonGenericAttacks = { typeof(BaseAttack), 
                                         typeof(DropCickAttack),
                                         typeof(InfightingAttack), typeof(TableAttack), typeof(ThrowStairsAttack),
                                         typeof(ThrowObjectAttack), typeof(ImmediatelyAttack), typeof(ComboAttack), typeof(ZombieAttack),
                                         typeof(FireworkAttack), typeof(TrashAttack), typeof(ClotheslineAttack),
                                         typeof(FlashAttack), typeof(HuricanranaAttack), typeof(SuplexAttack), typeof(CageAttack),
                                         typeof(RopeFlyAttack), typeof(PileDriverAttack)};
        
        foreach (Type nonGenericAttack in nonGenericAttacks)
        {
            if (!nonGenericAttack.Name.Equals(attackMetaData.className) )
            {
                 continue;
            }
            return (BaseAttack)ClassUtils.createInstance(nonGenericAttack, new object[] { sourceUnit, attackMetaData });
        }
        return new BaseAttack(sourceUnit, attackMetaData);
    }

    private GameObject instatiatePrefab(string name, Vector3 position, Quaternion localRotation)
    {        
        GameObject prefab = (GameObject)Resources.Load("prefabs/" + name);
        // Position and rotation are world values given to Object.Instantiate.
        return Instantiate(prefab, position, localRotation);
    }

    private GameObject instatiatePrefab(string name, Vector3 position)
    {
        GameObject prefab = (GameObject) Resources.Load("prefabs/" + name);
        // Keeps the prefab's stored rotation while moving it to the given position.
        return Instantiate(prefab, position, prefab.transform.localRotation);
    }

    private GameObject instatiatePrefab(string name, Transform prefabTransform)
    {
        GameObject prefab = (GameObject) Resources.Load("prefabs/" + name);
        // Takes the transform's world position but its local rotation, which differ in frame when
        // that transform has a parent.
        return Instantiate(prefab, prefabTransform.position, prefabTransform.localRotation);
    }

    private GameObject instatiatePrefab(string name)
    {
        GameObject prefab = (GameObject) Resources.Load("prefabs/" + name);
        return Instantiate(prefab);
    }

    private GameObject instatiatePrefabWithParent(string name, Vector3 position, Quaternion localRotation, GameObject parent)
    {
        GameObject prefab = (GameObject) Resources.Load("prefabs/" + name);
        prefab = Instantiate(prefab, position, localRotation);
        // Setting transform.parent keeps the world position, so the position argument is in world
        // space.
        prefab.transform.parent = parent.transform;
        return prefab;
    }

    private GameObject instatiatePrefabWithParent(string name, Vector3 position, GameObject parent)
    {
        GameObject prefab = (GameObject) Resources.Load("prefabs/" + name);
        prefab = Instantiate(prefab, position, prefab.transform.localRotation);
        prefab.transform.parent = parent.transform;
        return prefab;
    }

    private GameObject instatiatePrefabWithParent(string name, GameObject parent)
    {
        GameObject prefab = (GameObject) Resources.Load("prefabs/" + name);
        prefab = Instantiate(prefab);
        prefab.transform.parent = parent.transform;
        return prefab;
    }

    /// <summary>
    /// The two wrappers cast Object.Instantiate's result to GameObject.
    /// </summary>
    private GameObject Instantiate(GameObject instance)
    {
        return (GameObject) UnityEngine.Object.Instantiate(instance);
    }

    private GameObject Instantiate(GameObject instance, Vector3 position, Quaternion localRotation)
    {
        return (GameObject) UnityEngine.Object.Instantiate(instance, position, localRotation);
    }
    
    private PlayGameSoundAction createZombieSoundAction
    {
        get
        {
            // Each access builds a new action with a freshly chosen random zombie sound.
            return new PlayGameSoundAction(createdZombieSound, 1);
        }
    }

    private string createdZombieSound
    {
        get
        {
            string[] sounds = {
                "zombie_3", 
                "zombie_6", 
                "zombie_7", 
                "zombie_8", 
                "zombie_9", 
                "zombie_10"
        };
            // Picks one of the six names at random on every call.
            return (string) sounds.rndObjectInArray();
        }
    }

    private UnitProxy generateZombie(Transform transform, string tag)
    {
        // Returns null for other tags so createUnitByGameObject can try the next generator.
        if (tag != GameConstants.kZombieTag)
        {
            return null;
        }
        UnitMetadata metadata = GameFacade.instance.model.unitMetadataByName(tag);
        Zombie result = new Zombie(transform, metadata);
        this.addAttacksToUnit(result);
        // The unit is registered in the model's list before it is placed.
        this.units.Add(result);
        // A zombie already at z below -4 becomes idle with AI at once; others go through
        // handleGeneratedZombie. For example, z -6 gets AI now, while z 0 is moved onto the floor.
        if (transform.position.z < -4)
        {
            result.isOutOfRing = false;
            result.status = UnitStatus.kIdle;
            transform.gameObject.AddComponent<AIBehaviour>();
        }
        else
        {
            this.handleGeneratedZombie(result);
        }
        return result;
    }

    /// <summary>
    /// Mirrors generateZombie for the big-zombie tag and type.
    /// </summary>
    private UnitProxy generateBigZombie(Transform transform, string tag)
    {
        if (tag != GameConstants.kBigZombieTag)
        {
            return null;
        }
        UnitMetadata metadata = GameFacade.instance.model.unitMetadataByName(tag);
        BigZombie result = new BigZombie(transform, metadata);
        this.addAttacksToUnit(result);
        this.units.Add(result);
        if (transform.position.z < -4)
        {
            result.isOutOfRing = false;
            result.status = UnitStatus.kIdle;
            transform.gameObject.AddComponent<AIBehaviour>();
        }
        else
        {
            this.handleGeneratedZombie(result);
        }
        return result;
    }

    /// <summary>
    /// Resets shader, alpha and scale, then places the unit at _enemyPosition on its own side with
    /// a random z between -4 and -9. It then turns on physics, drops immortality, sets idle and
    /// adds AI.
    /// </summary>
    public void onZombieLeaveTribune(UnitProxy unit)
    {                   
        unit.animationUnit.setShader(Shader.Find("My/EnemyMo"));        
        unit.transform.gameObject.setAlpha(1);
        unit.transform.gameObject.setScale(1);        
        Vector3 enemyPosition = _enemyPosition;
        // Example: for the first enemy at x -1, x becomes 2.61 times -1 times 0.7, about -1.83,
        // with z -6.18; later enemies get x of plus or minus 2.61 and a random z.
        enemyPosition.x *= MathUtil.sign(unit.position.x);
        enemyPosition.z = MathUtil.random(-4f, -9f);
        enemyPosition.x *= _isFirstEnemy ? 0.7f : 1f;
        enemyPosition.z = _isFirstEnemy ? _enemyPosition.z : enemyPosition.z;
        _isFirstEnemy = false;
        unit.position = enemyPosition;
        GameObject gameObject = unit.transform.gameObject;
        gameObject.collider.isTrigger = false;
        gameObject.rigidbody.isKinematic = false;
        unit.isImmortal = false;
        unit.isOutOfRing = true;
        unit.status = UnitStatus.kIdle;
        gameObject.AddComponent<AIBehaviour>();
    }

    /// <summary>
    /// Marks the unit immortal and out of the ring, sends it to a random side, faces it toward the
    /// centre and plays a random zombie sound. The side picked here sets the sign
    /// onZombieLeaveTribune reads from unit.position.x.
    /// </summary>
    private void handleGeneratedZombie(UnitProxy unit)
    {
        unit.isImmortal = true;
        unit.isOutOfRing = true;
        Vector3 position = unit.position;
        position.x = _enemyPosition.x * MathUtil.randomSign;
        // With randomSign -1, x is -2.61 and xDirection 2.61.
        unit.xDirection = -position.x;
        unit.position = position;
        
        GameFacade.soundController.playGameSound(createdZombieSound, 1);
        this.onZombieLeaveTribune(unit);
    }

    public void onZombieAppearOnTribune(GameObject spectator)
    {
        UnityEngine.Object.Destroy(spectator);
    }

    /// <summary>
    /// Resources.Load returns the shared material asset, so every renderer using AtlasWrestler1
    /// switches to the green texture.
    /// </summary>
    public void setGreenPlayerTexture()
    {
        Material playerMaterial = ((Material) Resources.Load("materials/AtlasWrestler1"));
        playerMaterial.mainTexture = this.playerGreenTexture;
    }

    private UnitProxy generatePlayer(Transform transform, string tag)
    {
        if (tag != GameConstants.kPlayerTag)
        {
            return null;
        }

        if (GameConstants.RESPAWN_ATTAKS)
        {
            this.player.selectedAttackIndex = -1;
        }
        // The transform is assigned even when null, before the early return used by
        // firstCreatePlayer.
        this.player.transform = transform;

        if (null == transform)
        {
            return this.player;
        }

        this.units.Add(this.player);

        GameObject gameObject = transform.gameObject.firstChildInObject(false);
        gameObject = gameObject.firstChildInObject(false);

        // These edits change the shared material assets, so every object using them takes the tint
        // and texture.
        Material material = ((Material)Resources.Load("materials/AtlasWrestler1"));
        material.color = GameConstants.kPlayerMaterialColor;
        material.mainTexture = this.playerTexture;

        Material miniGameMaterial = ((Material)Resources.Load("materials/AtlasWrestlerMiniGame"));
        miniGameMaterial.mainTexture = this.playerTexture;

        // The metadata must be set before the attack lists are built from it.
        this.player.metadata = GameFacade.instance.model.unitMetadataByName(GameConstants.kPlayerTag);
        this.addAttacksToUnit(this.player);
        this.addRopeAttacksToUnit(this.player);
        this.player.selectedRopeAttackIndex = -1;        
        GameFacade.instance.view.attackPanelController.reset();
        return this.player;
    }

    public bool isWeakCpu
    {
        get
        {
            return GameFacade.isWeakCpu;
        }
    }

    /// <summary>
    /// Always spawns one heavy blood burst. A non-fatal hit adds hitARed and stops, and a death on
    /// a weak CPU stops after the burst. Otherwise it adds 5 chunk effects for a zombie, 15 for
    /// anything else, and one teeth effect.
    /// </summary>
    public void generateChunkEffect(Vector3 enemyHeadPosition, Vector3 rotation, bool isZombie, bool isDied)
    {
        GameObject effect = this.generateBloodEffect("bloods/bloodHeavy" + MathUtil.random(1, 2), enemyHeadPosition, rotation);
        effect.particleSystem.gravityModifier = 0.27f;
        effect.particleSystem.startLifetime = 1.2f;


        if (!isDied)
        {
            this.generateBloodEffect("hitARed", enemyHeadPosition);
            return;
        }

        if (this.isWeakCpu)
        {
            return;
        }

        string chunkName = "chunks/chunks";
        string teethName = "chunks/teeth";

        int count = isZombie ? 5 : 15;

        for (int i = 0; i < count; i++)
        {
            effect = this.generateBloodEffect(chunkName + MathUtil.random(1, 5), enemyHeadPosition, rotation);
            effect.particleSystem.gravityModifier = 0.27f;
            effect.particleSystem.startLifetime = 1.2f;
        }
        this.generateBloodEffect(teethName + MathUtil.random(1, 2), enemyHeadPosition, rotation);
    }

    private string playerTextureName
    {
        get
        {
            // Sizes below 512 are raised to 512, so Low yields 512 and High 1024. For example,
            // High with character 0 gives textures1024/wrestler/ followed by atlas 0 and @1024.
            int textureSize = Math.Max(512, (int)graphicsQuality);
            int characterIndex = GameFacade.globalValues.selectedCharacter;
            return String.Format("textures{0}/wrestler/{1}{2}", textureSize, GameConstants.kWrestlerAtlases[characterIndex], "@" + textureSize);
        }
    }
    
    private string playerGreenTextureName
    {
        get
        {
            // Follows the same size rule as playerTextureName, using the wrestlerGreen folder and
            // a Green suffix.
            int textureSize = Math.Max(512, (int)graphicsQuality);
            int characterIndex = GameFacade.globalValues.selectedCharacter;
            return String.Format("textures{0}/wrestlerGreen/{1}Green{2}", textureSize, GameConstants.kWrestlerAtlases[characterIndex], "@" + textureSize);
        }
    }

    /// <summary>
    /// With isKeeping false, every call loads anew and skips the cache. With true, each name is
    /// loaded once and cached, including a null result when Resources.Load finds nothing.
    /// </summary>
    public Texture2D textureByName(string name, bool isKeeping = true)
    {
        if (!isKeeping)
        {
            return this.loadTextureByName(name);
        }

        if (!_texturesMap.ContainsKey(name))
        {
            _texturesMap.Add(name, this.loadTextureByName(name));
        }

        return _texturesMap[name];
    }

    private Texture2D loadTextureByName(string name)
    {
        return (Texture2D) Resources.Load(name);
    }
 
    public Texture2D playerTexture
    {
        get
        {
            return this.textureByName(playerTextureName, true); 
        }
    }    
        
    private Texture2D playerGreenTexture
    {
        get
        {
            return this.textureByName(playerGreenTextureName, true);
        }
    }

    public Texture2D zombieTexture
    {
        get
        {
            // On a weak CPU, from the fifth call on, this returns a random texture already handed
            // out.
            if (isWeakCpu && _zombieTextures.Count > 3)
            {
                return (Texture2D) _zombieTextures.ToArray().rndObjectInArray();
            }
            // There is no 512 floor here, so Low quality loads from the textures256 folder.
            int textureSize = (int) graphicsQuality;
            string zombieName = GameConstants.kZombieAtlases[MathUtil.random(0, GameConstants.kZombieAtlases.Length - 1)];
            zombieName = String.Format("textures{0}/zombie/{1}{2}", textureSize, zombieName, "@" + textureSize);
            Texture2D texture = this.textureByName(zombieName, true);
            // Added on every call, so repeated atlases appear more than once and weigh more in the
            // random pick.
            _zombieTextures.Add(texture);
            return texture;
        }
    }

    public Texture2D wrestlerZombieTexture
    {
        get
        {
            // Uses the same weak-CPU reuse rule as zombieTexture.
            if (isWeakCpu && _wrestlerZombieTextures.Count > 3)
            {
                return (Texture2D) _wrestlerZombieTextures.ToArray().rndObjectInArray();
            }
            int textureSize = (int) graphicsQuality;
            string zombieName = GameConstants.kWrestlerZombieAtlases[MathUtil.random(0, GameConstants.kWrestlerZombieAtlases.Length - 1)];
            zombieName = String.Format("textures{0}/bigZombie/{1}{2}", textureSize, zombieName, "@" + textureSize);
            Texture2D texture = this.textureByName(zombieName, true);
            _wrestlerZombieTextures.Add(texture);
            return texture;
        }
    }

    /// <summary>
    /// Spawns each blood variant once at the origin: bloodHeavy1 and 2 and hitARed, and unless on a
    /// weak CPU, chunks 1, 2, 4 and 5 and teeth 1 and 2.
    /// </summary>
    private void initTestBloodEffect()
    {
        Vector3 position = Vector3.zero;
        Vector3 rotation = Vector3.zero;

        for (int i = 1; i < 3; i++)
        {
            this.generateBloodEffect("bloods/bloodHeavy" + i, position, rotation);
        }
        this.generateBloodEffect("hitARed", position);

        if (this.isWeakCpu)
        {
            return;
        }
        
        string chunkName = "chunks/chunks";
        string teethName = "chunks/teeth";

        for (int i = 1; i < 6; i++)
        {
            // Chunk variant 3 is skipped.
            if (i == 3)
            {
                continue;
            }
            this.generateBloodEffect(chunkName + i, position, rotation);
        }
        for (int i = 1; i < 3; i++)
        {
            this.generateBloodEffect(teethName + i, position, rotation);
        }        
    }

    /// <summary>
    /// Read through the model on every access; the factory keeps no copy.
    /// </summary>
    private List<UnitProxy> units
    {
        get
        {
            return GameFacade.instance.model.units;
        }
    }

    private UnitProxy player
    {
        get
        {
            return GameFacade.instance.model.player;
        }
    }
}
