using UnityEngine;

/// <summary>
/// класс реализации атаки Firework
/// Имя атаки: Firework
/// За что отвечает: запуск фейерверков
/// все зомби удаляются, камера мигает 5 раз, появляется дым
/// </summary>
public class FireworkAttack: ImmediatelyAttack
{
	/// <summary>
	/// префаб набора фейерверков
	/// </summary>
    private GameObject _fireworks;
    
    public FireworkAttack(UnitProxy sourceUnit, AttackMetadata metadata) : base(sourceUnit, metadata){}
    
    /// <summary>
    /// рестарт сбрасывает ссылку на фейерверки
    /// </summary>
    public override void dealloc()
    {
        // Only drops the reference. Immortality and isBusy are cleared only in
        // onDeactivateFireworks.
        _fireworks = null;
        
        base.dealloc();
    }
    
    /// <summary>
    /// создает дым вначале каждого фейера. на 1 секунду. 
    /// </summary>
    public void createSmoke()
    {
        var smoke = GameFacade.instance.factory.createPrefab("effects/smokes");
        // Each smoke lives 1 s and is destroyed by an action running on the smoke itself.
        Action[] actions = { new TimeAction(1f) ,new DestroyObjectAction(smoke)};
        GameFacade.instance.actionController.runAction(new Sequence(actions), smoke);
	}
	
    
	
    /// <summary>
    /// запускает фейерверки, дым и вспышки камеры
    /// </summary>
    protected override void immedieateAttack()
    {
        base.immedieateAttack();
        
        // Both flags stay set until onDeactivateFireworks runs at the end of the 8 s sequence.
        sourceUnit.isImmortal = true;  // ГГ бессмертный во время фейерверка
        GameFacade.instance.isBusy = true; // игра занята
        
		// удаляем всех зомби
        GameFacade.instance.unitController.destroyAllZombies(); 
        _fireworks = GameFacade.instance.factory.createPrefab("effects/fireworksPrefab"); //создаем фейерверки
        _fireworks.transform.position = Vector3.zero;
        GameFacade.soundController.playGameSound(soundName, 2f); //играем звук запуска фейерверков
		
        // The waits between the five smoke and flash pairs are 0.6, 0.7, 0.7 and 0.7 s, plus
        // whatever time each flash takes.
        float time = 0.6f; // время между сигналом дыма до сигнала фейерверка
        Action[] actions = { new SendMessageAction(this, "createSmoke", null), //система дыма
								   new CameraFlashAction(0.1f, 1.5f), new TimeAction(time), //через 0.6 секунды снова дым и вспышка камеры
								   new SendMessageAction(this, "createSmoke", null),
								   new CameraFlashAction(0.1f, 1.5f), new TimeAction(time + 0.1f),
								   new SendMessageAction(this, "createSmoke", null),
								   new CameraFlashAction(0.1f, 1.5f), new TimeAction(time + 0.1f),
								   new SendMessageAction(this, "createSmoke", null),
								   new CameraFlashAction(0.1f, 1.5f), new TimeAction(time + 0.1f),
								   new SendMessageAction(this, "createSmoke", null),
								   new CameraFlashAction(0.1f, 1.5f)
								 };
        // Runs on the camera effects object, independent of the source unit.
        GameFacade.instance.actionController.runAction(new Sequence(actions), GameFacade.instance.view.camEffects);
        // через 8 секунд завершаем фейерверк
        Action[] deactivateActions = { new TimeAction(0.5f),
											new TimeAction(7f),
											new TimeAction(0.5f), 
											new SendMessageAction(this,"onDeactivateFireworks", null)
		};
        
        // Runs on the source unit, so deactivation depends on that unit's action runner finishing
        // the sequence.
        sourceUnit.runAction(new Sequence(deactivateActions));
        
        GameFacade.instance.cameraZoomOut(4f, 1.3f);

    }
    
    /// <summary>
    /// создает 1 фейерверк рандомно
    /// </summary>
    public void createFirework()
    {
        var firework = GameFacade.instance.factory.createPrefab("effects/fireworkPrefab");
        var position = firework.transform.position;
        // Random spread from -5 to 5 in x and -2 to 3 in y.
        position.x = MathUtil.random(-5, 5);
        position.y = MathUtil.random(-2, 3);
        firework.transform.position = position;
    }
    
    /// <summary>
    /// event, запущенный в конце фейерверка
    /// </summary>
    public void onDeactivateFireworks()
    {
        sourceUnit.isImmortal = false;  // удаляем бессмертие ГГ
        GameFacade.instance.isBusy = false; // снимаем занятость игры
		
        Object.Destroy(_fireworks); // удаляем фейерверки
        _fireworks = null;        
    }
}
