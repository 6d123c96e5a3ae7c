using UnityEngine;

public class BlocksEffectsUI : MonoBehaviour
{
}
