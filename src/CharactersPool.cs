/*
 * Creates every character prefab from the Characters asset once in Awake, disabled and parented
 * under this object, and indexes the controllers by id. UseCharacter keeps one character active at
 * a time. It disables the previous character and re-parents it under the pool, then detaches the
 * requested one, moves it to the pool's position and enables it.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharactersPool : MonoBehaviour {

    [SerializeField] Characters characters;

    PlayerController _currentCharacter;

    Dictionary<uint, PlayerController> _playerControllers = new Dictionary<uint, PlayerController>();
    
    public void Awake()
    {
        Character[] list = characters.charactersList;
        int size = list.Length;

        for (int i = 0; i < size; i++)
        {
            GameObject character = Instantiate(list[i].prefab);

            PlayerController playerController = character.GetComponent<PlayerController>();
            playerController.EnableCharacter(false);
            // Dictionary.Add throws if two characters share an id.
            _playerControllers.Add(list[i].id, playerController);
            character.transform.parent = this.transform;
        }
    }

    public PlayerController UseCharacter(uint id)
    {
        if(_currentCharacter != null)
        {
            _currentCharacter.EnableCharacter(false);

            _currentCharacter.transform.parent = this.transform;
        }

        // The indexer throws KeyNotFoundException for an id that was not in the asset.
        _playerControllers[id].transform.parent = null;
        _playerControllers[id].transform.position = this.transform.position;
        _playerControllers[id].transform.localScale = new Vector3(0.2f, 0.2f, 1f);

        _playerControllers[id].EnableCharacter(true);
        _currentCharacter = _playerControllers[id];

        return _playerControllers[id];
    }

    public PlayerController GetCharacter(uint id)
    {
        return _playerControllers[id];
    }
}
