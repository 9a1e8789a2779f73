using System.Collections;using System.Collections.Generic;using UnityEngine;
namespace sjjx_013
{public class MazeCreatorEditor{}}
