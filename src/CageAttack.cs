using UnityEngine;

/// <summary>
/// класс реализации атаки cage
/// Имя атаки: cage
/// За что отвечает: над подиумом опускается клетка, стоит 10 секунд и поднимается обратно
/// </summary>
public class CageAttack : ImmediatelyAttack
{
	/// <summary>
	/// префаб клетки, которая появляется над подиумом
	/// </summary>
    private GameObject _cagePrefab;
    public CageAttack(UnitProxy sourceUnit, AttackMetadata metadata) : base(sourceUnit, metadata){}
    
    /// <summary>
    /// рестарт помечает клетку как неиспользуемую (можно ставить новую) и сбрасывает ссылку на нее
    /// </summary>
    public override void dealloc()
    {
        // Restart clears the flag even if the sequence never reached onDeactivateCage, so a new
        // cage can be placed after a restart.
        GameFacade.instance.model.isUsedCage = false;
        _cagePrefab = null;
        base.dealloc();
    }
    
    /// <summary>
    /// запрещает атаковать, если враги в полете
    /// </summary>
    public override bool attack(UnitProxy enemy)
    {
        // The check runs before base.attack, and && skips base.attack when it fails, so a refused
        // cage does not reset the recharge.
        bool can = !GameFacade.instance.unitController.isFlyingEnemies;
        return can && base.attack(enemy);
    }
	
    /// <summary>
    /// создает клетку на подиуме, и запускает ее анимацию
    /// </summary>
    protected override void immedieateAttack()
    {
        base.immedieateAttack();

        // The flag is set before the cage exists and is cleared only in onDeactivateCage or
        // dealloc.
        GameFacade.instance.model.isUsedCage = true;
        
        _cagePrefab = GameFacade.instance.factory.createPrefab("cage");
        // The cage starts 5 units above the origin, which is the height the sequence returns it to
        // at the end.
        _cagePrefab.transform.position = new Vector3(0f, 5f,0f);
        // Drop in 0.5 s to just below rest, sound, bounce up, settle at the origin, hold 10 s, dip
        // and rise back to 5. The moves total 11.3 s before deactivation.
        Action[] actions = { 
                       new MoveAction(0.5f, new Vector3(0f,-0.1f,0f)), 
                       new SendMessageAction(this,"onCageFall",null),
                       new MoveAction(0.1f, new Vector3(0f,0.1f,0f)), 
                       new MoveAction(0.1f, new Vector3(0f,0f,0f)), 
                       new TimeAction(10f),
                       new MoveAction(0.1f, new Vector3(0f,-0.1f,0f)), 
                       new MoveAction(0.5f, new Vector3(0f,5f,0f)),
                       new SendMessageAction(this,"onDeactivateCage",null)
		};
        GameFacade.instance.runAction(new Sequence(actions), _cagePrefab);
    }
    
    /// <summary>
    /// event в конце анимации, когда клетка деактивируется
    /// </summary>
    public void onDeactivateCage()
    {
        GameFacade.instance.model.isUsedCage = false;
        
        Object.Destroy(_cagePrefab);
        _cagePrefab = null;
        
    }
    
    /// <summary>
    /// event, когда кетка падает (проигрывается звук)
    /// </summary>
    public void onCageFall()
    {
        GameFacade.soundController.playGameSound(soundName, 1f);
    }
}
