/*
 * Each frame, copies the player's current lives into a serialized field so the value shows in the
 * Unity inspector. model must be assigned before the first Update.
 */
using UnityEngine;

public class GameVariables : BaseBehaviour
{
    private GameModel _model;

    //--------------------------------------
    //PRIVATE MEMBERS
    //-------------------------------------- 
    [SerializeField]
    private int _playerLives;

    //--------------------------------------
    //INITIALIZE
    //--------------------------------------  

    override public void Start()
    {
        _playerLives = 0;
    }

    override public void dealloc()
    {
        _playerLives++;
        base.dealloc();
    }

    //--------------------------------------
    //PROPERTIES
    //--------------------------------------
    public GameModel model
    {
        get { return _model; }
        set { _model = value; }
    }

    //--------------------------------------
    //EVENTS
    //--------------------------------------  
    public void Update()
    {
        // A null player shows as 0 lives.
        _playerLives = _model.player == null ? 0 : _model.player.lives;
    }
}
