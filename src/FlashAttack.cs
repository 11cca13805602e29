using UnityEngine;

/// <summary>
/// класс реализации атаки FlashAttack
/// Имя атаки: FlashAttack
/// За что отвечает: запуск слепящих вспышек
/// все юниты ослепляются, камера многократно мигает, в сцене появляются цветные вспышки
/// </summary>
public class FlashAttack : ImmediatelyAttack
{
    public FlashAttack(UnitProxy sourceUnit, AttackMetadata metadata) : base(sourceUnit, metadata){}
    
    /// <summary>
    /// играет звук и создаёт в сцене несколько вспышек
    /// </summary>
    public void createFlashes()
    {  
        GameFacade.soundController.playGameSound(soundName, 1f);
        // 2 to 4 flashes per call, each call also playing the sound once.
        int number = MathUtil.random(2, 4); //узнает количество вспышек
        for(int i=0; i< number; i++)
            createFlash();
    }
    
    
    /// <summary>
    /// Создает последовательность, после которой ГГ ослепляет зомби
    /// </summary>
    protected override void immedieateAttack()
    {
        // Units are blinded before the recharge bookkeeping in the base call.
        GameFacade.instance.blindAllUnits(); // ослепляет всех зомби в сцене
        
        base.immedieateAttack();
        
        float white = 2f;
        
        // последовательность с камерой: 
        // после пол секунды камера мигает 14 раз с интервалом 0.1 и 0.2 секунды,
        // в конце долгая вспышка на 0.5 секунды и короткая на 0.1
        Action[] actions = { new TimeAction(0.5f),
								   new CameraFlashAction(0.1f, white), 
								   new CameraFlashAction(0.2f, white),
								   new CameraFlashAction(0.1f, white), 
								   new CameraFlashAction(0.2f, white),
								   new CameraFlashAction(0.1f, white), 
								   new CameraFlashAction(0.2f, white),
								   new CameraFlashAction(0.1f, white), 
								   new CameraFlashAction(0.2f, white),
								   new CameraFlashAction(0.1f, white), 
								   new CameraFlashAction(0.2f, white),
								   new CameraFlashAction(0.2f, white),
								   new CameraFlashAction(0.2f, white),
								   new CameraFlashAction(0.5f, white),
								   new CameraFlashAction(0.1f, white)
								 };
        
        sourceUnit.runAction(new Sequence(actions));
        
        // во время действия камеры 15 раз, через случайные 0.1 - 0.3 секунды, вызывается метод createFlashes
        System.Collections.Generic.List<Action> arrActions = new System.Collections.Generic.List<Action>();
        // 15 rounds of a 0.1–0.3 s wait give 1.5–4.5 s in total and 30–60 flashes.
        for(int i = 0; i < 15; i++){
            arrActions.Add(new TimeAction(MathUtil.random(0.1f, 0.3f)));
			arrActions.Add(new SendMessageAction(this, "createFlashes", null));
		}
		
        sourceUnit.runAction(new Sequence(arrActions.ToArray()));
    }

    /// <summary>
    /// создание вспышки
    /// </summary>
    private void createFlash()
    {
        GameObject flash = GameFacade.instance.factory.createPrefab("effects/flashLightPrefab");
        Vector3 position = flash.transform.position;
        // Flashes are placed in a band 1.32 either side of centre, between heights 5.37 and 6.
        position.x = MathUtil.random(-1.32f, 1.32f);
        position.y = MathUtil.random(5.37f, 6f);
        flash.transform.position = position;
        // A random horizontal flip varies the flash sprite.
        GameObjectUtils.setXScale(flash, MathUtil.randomSign);
        
        Color[] colors = {Color.blue, Color.white, Color.yellow, Color.green, Color.red}; //новый список цветов
		
        SpriteUtils.setColor (flash, (Color)ArrayUtils.rndObjectInArray(colors)); // ставим случайный цвет
        // Lifetime is 0–0.3 s, so a flash may be destroyed almost at once.
        Action[] actions = { new TimeAction(MathUtil.random(0f, 0.3f)), //рандомно время жизни 
								   new DestroyObjectAction(flash)
								 };
        GameFacade.instance.actionController.runAction (new Sequence(actions), flash);
    }
}
