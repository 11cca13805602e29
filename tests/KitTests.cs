/*
 * Drives the kit's scene components inside a started game host: each test builds a small object
 * tree from view text, lets the host run a frame so the components start, and then checks what
 * they changed. Resolution detection at Splash runs before the sprite switchers, which pick
 * atlases by the stored resolution. The mesh test sets its meshes after building but before the
 * next frame, so the combiners find them when they run. Each test ends by checking that nothing
 * printed to the captured console carries an exception marker.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

/// <summary>
/// The kit's scene components that the editor attaches: each is built on an object as a scene holds
/// it, after the game has started, and does its work over the host's frames.
/// </summary>
public class KitTests
{
    /// <summary>
    /// Test output sink; the mesh test writes each merged vertex count to it, so a failing count
    /// shows beside the expected sum.
    /// </summary>
    private readonly ITestOutputHelper _output;

    public KitTests(ITestOutputHelper output)
    {
        _output = output;
    }

    /// <summary>
    /// Builds the view text into objects and returns the first one, the root of the tree; a deeper
    /// indent nests a line under the line above.
    /// </summary>
    private static GameObject build(string view)
    {
        return ViewLoader.Build(view, true)[0];
    }

    /// <summary>
    /// A unit square in the z=0 plane starting at x: four vertices, two triangles sharing the 0-2
    /// diagonal, and corner UVs. For example, quad(5) spans x from 5 to 6.
    /// </summary>
    private static Mesh quad(float x)
    {
        Mesh mesh = new Mesh();
        mesh.vertices = new Vector3[] { new Vector3(x, 0, 0), new Vector3(x + 1, 0, 0), new Vector3(x + 1, 1, 0), new Vector3(x, 1, 0) };
        mesh.triangles = new int[] { 0, 1, 2, 0, 2, 3 };
        mesh.uv = new Vector2[] { Vector2.zero, Vector2.right, Vector2.one, Vector2.up };
        return mesh;
    }

    /// <summary>
    /// A single triangle whose three vertices are each fully weighted (weight 1) to the given bone
    /// index; it has no UVs.
    /// </summary>
    private static Mesh triangle(int boneIndex)
    {
        Mesh mesh = new Mesh();
        mesh.vertices = new Vector3[] { Vector3.zero, Vector3.right, Vector3.up };
        mesh.triangles = new int[] { 0, 1, 2 };
        BoneWeight weight = new BoneWeight();
        weight.boneIndex0 = boneIndex;
        weight.weight0 = 1;
        mesh.boneWeights = new BoneWeight[] { weight, weight, weight };
        return mesh;
    }

    [Fact]
    public void resolutionIsDetectedAtSplashAndSpritesAndPositionsFollowIt()
    {
        // Splash on a 2048x1536 screen; one frame is expected to store the detected resolution as
        // "@1536".
        GameHost host = Launch.game(null, "Splash", 2048, 1536);
        host.frames(1);
        Assert.Equal("@1536", PlayerPrefs.GetString("deviceResolution"));

        // normalizer lists label and scales both of its axes; corner places itself by fractions of
        // the screen.
        GameObject screen = build(
            "screen\n" +
            "  board tk2dSprite spriteName=\"ring\" SpriteCollectionSwitcher CollectionName=\"Board\"\n" +
            "  sky tk2dSprite spriteName=\"clouds\" SpriteCollectionSwitcher CollectionName=\"Sky\" forBackground=true\n" +
            "  label localPosition=(100, 50, 0)\n" +
            "  normalizer NormalizePosition objects=[label] normalizeX=true normalizeY=true\n" +
            "  corner NormalizePositionBehaviour _percentX=0.25 _percentY=0.75\n");
        host.frames(1);

        tk2dSprite board = screen.transform.Find("board").GetComponent<tk2dSprite>();
        tk2dSprite sky = screen.transform.Find("sky").GetComponent<tk2dSprite>();
        // The board switcher is expected to load the @640 atlas, while the background switcher
        // loads the @1536 atlas that matches the stored resolution; both keep their sprite names.
        Assert.Same(Resources.Load("Atlasses/Board@640Data/data", typeof(tk2dSpriteCollectionData)), board.Collection);
        Assert.Equal("ring", board.spriteName);
        Assert.Same(Resources.Load("Atlasses/Sky@1536Data/data", typeof(tk2dSpriteCollectionData)), sky.Collection);
        Assert.Equal("clouds", sky.spriteName);

        Vector3 label = screen.transform.Find("label").localPosition;
        Assert.Equal(87f, label.x, 3);
        Assert.Equal(44f, label.y, 3);

        // Worked: 0.25 of 2048 is 512 and 0.75 of 1536 is 1152, so the corner sits at those screen
        // pixels of the main camera.
        Vector3 corner = Camera.main.WorldToScreenPoint(screen.transform.Find("corner").position);
        Assert.Equal(512f, corner.x, 1);
        Assert.Equal(1152f, corner.y, 1);
        Assert.DoesNotContain("[exception]", Launch.printed.ToString());
    }

    [Fact]
    public void meshCombinersJoinTheirPartsIntoOneMeshAndHideTheParts()
    {
        GameHost host = Launch.game();
        host.frames(1);
        // MeshMerger starts with an empty list; it is expected to pick up both child filters and
        // put the result on a SkinnedMeshRenderer of its own object.
        GameObject merged = build(
            "merged MeshMerger meshFilters=[]\n" +
            "  partA MeshFilter MeshRenderer sharedMaterial=@materials/partA\n" +
            "  partB MeshFilter MeshRenderer sharedMaterial=@materials/partB\n");
        // Both offsets are checked later: the parent's x of 1 must not reach the combined
        // vertices, while partD's z of 2 must.
        GameObject combined = build(
            "combined localPosition=(1, 0, 0) CombineMeshBehaviour\n" +
            "  partC MeshFilter MeshRenderer sharedMaterial=@materials/partC\n" +
            "  partD localPosition=(0, 0, 2) MeshFilter MeshRenderer sharedMaterial=@materials/partD\n");
        // Bones are plain children listed per part, so partF's local bone 1 is boneF2.
        GameObject skinned = build(
            "skinned localPosition=(1, 0, 0) SkinnedMeshCombiner\n" +
            "  partE SkinnedMeshRenderer sharedMaterial=@materials/partE bones=[boneE]\n" +
            "  partF SkinnedMeshRenderer sharedMaterial=@materials/partF bones=[boneF1, boneF2]\n" +
            "  boneE\n" +
            "  boneF1\n" +
            "  boneF2\n");
        // The meshes are set after building and before the next frame, when the combiners run.
        merged.transform.Find("partA").GetComponent<MeshFilter>().sharedMesh = quad(0);
        merged.transform.Find("partB").GetComponent<MeshFilter>().sharedMesh = triangle(0);
        combined.transform.Find("partC").GetComponent<MeshFilter>().sharedMesh = quad(0);
        combined.transform.Find("partD").GetComponent<MeshFilter>().sharedMesh = quad(5);
        skinned.transform.Find("partE").GetComponent<SkinnedMeshRenderer>().sharedMesh = triangle(0);
        skinned.transform.Find("partF").GetComponent<SkinnedMeshRenderer>().sharedMesh = triangle(1);
        host.frames(1);

        Mesh mergedMesh = merged.GetComponent<SkinnedMeshRenderer>().sharedMesh;
        _output.WriteLine("MeshMerger: 4 + 3 vertices -> " + mergedMesh.vertexCount);
        Assert.Equal(4 + 3, mergedMesh.vertexCount);
        // The triangle's indices are shifted by the quad's four vertices, so 0, 1, 2 becomes 4, 5,
        // 6.
        Assert.Equal(new int[] { 0, 1, 2, 0, 2, 3, 4, 5, 6 }, mergedMesh.triangles);
        // Each part's vertices are expected to be weighted to the part's place in the list, partA
        // 0 and partB 1, even though triangle(0) itself names bone 0.
        Assert.Equal(new int[] { 0, 0, 0, 0, 1, 1, 1 }, mergedMesh.boneWeights.Select(w => w.boneIndex0).ToArray());
        Assert.False(merged.transform.Find("partA").GetComponent<MeshRenderer>().enabled);
        Assert.False(merged.transform.Find("partB").GetComponent<MeshRenderer>().enabled);

        // CombineMeshBehaviour puts its result on a new child named combinedMesh and deactivates
        // the parts, whereas the merger only disables their renderers.
        GameObject combinedChild = combined.transform.Find("combinedMesh").gameObject;
        Mesh combinedMesh = combinedChild.GetComponent<MeshFilter>().sharedMesh;
        _output.WriteLine("CombineMeshBehaviour: 4 + 4 vertices -> " + combinedMesh.vertexCount);
        Assert.Equal(4 + 4, combinedMesh.vertexCount);
        Assert.Equal(8, combinedMesh.uv.Length);
        // Worked: quad(5)'s first vertex (5,0,0) plus partD's offset (0,0,2) gives (5,0,2), which
        // is in the parent's space, so the parent's (1,0,0) is not added.
        Assert.Equal(new Vector3(5, 0, 2), combinedMesh.vertices[4]);
        Assert.True(combinedChild.activeInHierarchy);
        Assert.False(combined.transform.Find("partC").gameObject.activeSelf);
        Assert.False(combined.transform.Find("partD").gameObject.activeSelf);

        SkinnedMeshRenderer skin = skinned.GetComponent<SkinnedMeshRenderer>();
        _output.WriteLine("SkinnedMeshCombiner: 3 + 3 vertices -> " + skin.sharedMesh.vertexCount);
        Assert.Equal(3 + 3, skin.sharedMesh.vertexCount);
        // The bone lists are joined in part order: boneE, boneF1, boneF2.
        Assert.Equal(3, skin.bones.Length);
        // partF's bone index 1 is shifted by partE's single bone, so it becomes 2.
        Assert.Equal(new int[] { 0, 0, 0, 2, 2, 2 }, skin.sharedMesh.boneWeights.Select(w => w.boneIndex0).ToArray());
        // In the bones' pose the merged vertices stand where the parts had them.
        Vector3 vertex = skin.sharedMesh.vertices[4];
        // Vertex 4 is partF's (1,0,0); with the parts at the parent's x of 1, it must come back at
        // world (2,0,0).
        Assert.Equal(new Vector3(2, 0, 0), skin.bones[2].localToWorldMatrix.MultiplyPoint3x4(skin.sharedMesh.bindposes[2].MultiplyPoint3x4(vertex)));
        Assert.False(skinned.transform.Find("partE").GetComponent<SkinnedMeshRenderer>().enabled);
        Assert.False(skinned.transform.Find("partF").GetComponent<SkinnedMeshRenderer>().enabled);
        Assert.DoesNotContain("[exception]", Launch.printed.ToString());
    }

    [Fact]
    public void debugControlsCountFramesMoveTheWrestlerByKeysAndLightTheJoystickByTouch()
    {
        // fromMenu already clicked btnPlay once to reach character select; the debug flag is set
        // before the second click loads the match.
        GameHost host = Launch.fromMenu("btnPlay");
        GameConstants.SHOW_DEBUG_GUI = true;
        host.click("btnPlay");
        host.wait(8);
        host.click("btnSkipTutorial");
        host.wait(2);

        FPSDisplayScript fps = (FPSDisplayScript)Object.FindObjectOfType(typeof(FPSDisplayScript));
        // The frame counter is expected to report close to 30 after the waits.
        Assert.InRange(fps.lastFPS, 29, 31);

        GameObject wrestler = host.find("wrestler");
        wrestler.AddComponent<KeyboardMoveBehaviour>();
        float startX = wrestler.transform.position.x;
        for (int i = 0; i < 10; i++)
        {
            host.key(KeyCode.RightArrow);
        }
        // Ten right-arrow presses must move the wrestler more than 0.05 along x.
        Assert.True(wrestler.transform.position.x > startX + 0.05f);

        GameObject joystick = build(
            "joystick tag=joystick Joystick _arrowLeft=arrowLeft _arrowRight=arrowRight _arrowUp=arrowUp _arrowDown=arrowDown\n" +
            "  arrowLeft GUITexture\n" +
            "  arrowRight GUITexture\n" +
            "  arrowUp GUITexture\n" +
            "  arrowDown GUITexture\n");
        host.frames(1);
        // A single touch begins at (40, 134), set after one frame so the joystick has already
        // started.
        Input.SetTouches(new Touch[] { new Touch(0, new Vector2(40, 134), TouchPhase.Began) });
        host.frames(1);

        GUITexture left = joystick.transform.Find("arrowLeft").GetComponent<GUITexture>();
        GUITexture right = joystick.transform.Find("arrowRight").GetComponent<GUITexture>();
        // The touched left arrow lights at full alpha with x scale 0.01, while the right arrow
        // stays at 0.2 alpha and zero scale.
        Assert.Equal(1f, left.color.a);
        Assert.Equal(0.01f, left.transform.localScale.x);
        Assert.Equal(0.2f, right.color.a, 3);
        Assert.Equal(0f, right.transform.localScale.x);
        Assert.DoesNotContain("[exception]", Launch.printed.ToString());
    }

    [Fact]
    public void backgroundSoundPlaysTheMainOrAGameMusicByIdAndItsSounds()
    {
        GameHost host = Launch.game();
        host.frames(1);
        // music and sound name the child sources the controller plays through.
        BackgroundSoundController controller = build(
            "backgroundSound BackgroundSoundController music=music sound=sound\n" +
            "  music AudioSource\n" +
            "  sound AudioSource\n").GetComponent<BackgroundSoundController>();
        AudioSource music = controller.transform.Find("music").GetComponent<AudioSource>();
        AudioSource sound = controller.transform.Find("sound").GetComponent<AudioSource>();
        host.frames(1);

        // The volume set first carries to both the music source and the sound source.
        controller.SetVolume(0.7f);
        controller.PlayMainMusic();
        Assert.True(music.isPlaying);
        Assert.Equal("MusicMainMenu", music.clip.name);
        Assert.Equal(0.7f, music.volume);

        // PlayGameMusic is reached by message with id 3, which is expected to pick the rain track.
        controller.SendMessage("PlayGameMusic", 3);
        Assert.True(music.isPlaying);
        Assert.Equal("MusicBackgroundRain", music.clip.name);

        controller.PlaySound("Sounds/Punch");
        Assert.Equal("Punch", sound.clip.name);
        Assert.Equal(0.7f, sound.volume);

        controller.StopAllSound();
        Assert.False(music.isPlaying);

        // A controller of the next scene plays on its own sources.
        Object.Destroy(controller.gameObject);
        // Built from the same view text after the old controller is destroyed; it must start
        // playing after its first frame.
        BackgroundSoundController next = build(
            "backgroundSound BackgroundSoundController music=music sound=sound\n" +
            "  music AudioSource\n" +
            "  sound AudioSource\n").GetComponent<BackgroundSoundController>();
        host.frames(1);
        next.PlayMainMusic();
        Assert.True(next.transform.Find("music").GetComponent<AudioSource>().isPlaying);
        Assert.DoesNotContain("[exception]", Launch.printed.ToString());
    }
}
