using UnityEngine;

/// <summary>
/// класс реализации атаки ComboAttack
/// Имя атаки: ComboAttack
/// За что отвечает: комбо удар (матрица)
/// время и звуки замедляются, картинка становится черно-белой, кроме ГГ
/// </summary>
public class ComboAttack : ImmediatelyAttack
{
    public ComboAttack(UnitProxy sourceUnit, AttackMetadata metadata) : base(sourceUnit, metadata){}

    /// <summary>
    /// Colours are restored on every call. Time, pitch and the combo flag are reset only when
    /// timeScale is not already 1.
    /// </summary>
    public static void stopComboAttack()
    {
        showColoredWorld();
        if (Time.timeScale == 1.0f) {
            return;
        }
        
        Time.timeScale = 1f;
        GameFacade.soundController.pitch = 1f;
        GameFacade.instance.isSelectedComboAttack = false;
    }

    public static void startComboAttack()
    {
        // The game runs at one tenth of normal speed and sound at half pitch.
        Time.timeScale = 0.1f;
        GameFacade.soundController.pitch = 0.5f;
        // This must come before the flag is set, because showGrayscaleWorld does nothing once
        // isSelectedComboAttack is true.
        showGrayscaleWorld();
        GameFacade.instance.isSelectedComboAttack = true;
    
    }
    
    /// <summary>
    /// все посделать черно-белым
    /// </summary>
    private static void showGrayscaleWorld()
    {
        // Prevents a second grayscale pass while the combo is already active.
        if (GameFacade.instance.isSelectedComboAttack)
            return;
        
        var coloredShader = Shader.Find("My/ColoredUnlit");
        var unitShader = Shader.Find("My/UnlitGrayscaleShader");
        var bgShader = Shader.Find("My/BackgroundGrayscaleShader");
        // Walks every GameObject in the scene on each call.
        var allObjects = (GameObject [])Object.FindSceneObjectsOfType(typeof(GameObject));
        foreach (var sceneObject in allObjects) {
            // Player layers are skipped so the player stays in colour. Objects without a renderer,
            // material or shader cannot be reshaded.
            if (sceneObject.layer == GameConstants.PLAYER_LAYER || sceneObject.layer == GameConstants.PLAYER_WITHOUT_COLLISIONS_LAYER ||
                sceneObject.renderer == null || sceneObject.renderer.material == null || sceneObject.renderer.material.shader == null) {
                continue;
            }
            
            if(sceneObject.layer == GameConstants.UNITS_LAYER) {
                sceneObject.renderer.material.shader = unitShader; 
            } else if(sceneObject.layer == GameConstants.AUDIENCE_LAYER) {
                sceneObject.renderer.material.shader = coloredShader; 
                // Audience is tinted an even dark grey through the coloured shader instead of a
                // grayscale one.
                sceneObject.renderer.material.color = new Color(0.25490198f, 0.25490198f, 0.25490198f, 1);
            } else if(sceneObject.layer == GameConstants.GAME_LAYER && sceneObject.renderer.material.shader.name == "My/ColoredUnlit") {
                sceneObject.renderer.material.shader = unitShader;
            } else if(sceneObject.renderer.material.shader.name == "Mobile/Background") {
                sceneObject.renderer.material.shader = bgShader;
            }
        }
    }
    
    /// <summary>
    /// все вернуть обратно в цветное
    /// </summary>
    private static void showColoredWorld()
    {
        var coloredShader = Shader.Find("My/ColoredUnlit");
        var unitShader = Shader.Find("My/EnemyMo");
        var guiShader = Shader.Find("My/NGUITransparentColored");
        var mobileBg = Shader.Find("Mobile/Background");
        
        var allObjects = (GameObject [])Object.FindSceneObjectsOfType(typeof(GameObject));
        foreach (var sceneObject in allObjects) {
            if (sceneObject.layer == GameConstants.PLAYER_LAYER || sceneObject.layer == GameConstants.PLAYER_WITHOUT_COLLISIONS_LAYER ||
                sceneObject.renderer == null || sceneObject.renderer.material == null || sceneObject.renderer.material.shader == null) {
                continue;
            }
            
            if(sceneObject.layer == GameConstants.UNITS_LAYER) {
                sceneObject.renderer.material.shader = unitShader; 
            } else if(sceneObject.layer == GameConstants.AUDIENCE_LAYER) {
                sceneObject.renderer.material.shader = guiShader; 
            } else if(sceneObject.layer == GameConstants.GAME_LAYER && sceneObject.renderer.material.shader.name == "My/UnlitGrayscaleShader") {
                sceneObject.renderer.material.shader = coloredShader;
            } else if(sceneObject.renderer.material.shader.name == "My/BackgroundGrayscaleShader") {
                sceneObject.renderer.material.shader = mobileBg;
            }
        }
    }
    
    /// <summary>
    /// рестарт останавливает эффект, после этого оно уже обычным образом работает
    /// </summary>
    public override void dealloc()
    {
        stopComboAttack();
        
        base.dealloc();
    }
    
    /// <summary>
    /// включает или выключает замедление времени и звука и бессмертие ГГ; при выключении возвращает цвета
    /// </summary>
    public void setCombo(bool isCombo)
    {
        // The grayscale pass is not run when turning on; callers must call showGrayscaleWorld
        // before this sets the flag.
        Time.timeScale		= isCombo ? 0.1f : 1f;
        GameFacade.instance.isSelectedComboAttack = isCombo;
        GameFacade.soundController.pitch  = isCombo ? 0.5f : 1f;
        GameFacade.instance.player.isImmortal = isCombo;
        if(isCombo)
           return;
        showColoredWorld();
        
    }
	
    /// <summary>
    /// переопределенное атакование: не атакует, если сработала проверка обучения комбо
    /// </summary>
    public override bool attack(UnitProxy enemy)
    {
        // A true result means the tutorial was handled instead. The attack is refused before
        // base.attack, so the recharge is not reset.
        if(GameFacade.instance.tutorialController.assertShowedComboTutorial())
            return false;
        
         return base.attack(enemy);
    }
    
    /// <summary>
    /// включает замедление и черно-белый мир, а через 0.5 секунды выключает их
    /// </summary>
    protected override void immedieateAttack()
    {
        // Must run before setCombo(true), which sets the flag that makes showGrayscaleWorld return
        // early.
        showGrayscaleWorld(); // делаем игру черно-белым
        GameFacade.instance.player.isImmortal = true; // делаем ГГ бессмертным на время
        // запускаем последовательность. после 0.5 секунды, вызываем метод setCombo с параметром false, 
        // который выключает замедленное время и возвращает цветной мир
		
        object[] obj = {false};
        // The single argument is passed to setCombo by name, so renaming or retyping setCombo
        // breaks the call.
        setCombo(true);	
        Action[] actions = { new TimeAction(0.5f),   new SendMessageAction(this,"setCombo",obj)};
        sourceUnit.runAction(new Sequence(actions));
        
        base.immedieateAttack();
    }
}
