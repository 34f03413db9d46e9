using UnityEngine;
using UnityEngine.UI;

namespace FC1
{
  /// <summary>
  /// Shows the status message GameFC.UpdateStatusMsg writes.
  /// </summary>
  public class InstructionPanel_FC : MonoBehaviour
  {
    public Text msgTxt;
  }
}
