using UnityEngine;

public class PauseDialogController : MonoBehaviour
{
    public long CurrentPastTime { get; set; }
}
