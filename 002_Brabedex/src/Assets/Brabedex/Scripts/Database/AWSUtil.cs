/*
 * Static AWS helper holding a private GameObject field and a parameterless Initialize entry point.
 */
using Amazon;
using Amazon.CognitoIdentity;
using Amazon.S3;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Database
{
  public static class AWSUtil
  {
    private static GameObject _gameObject;
    
    public static void Initialize()
    {
      
    }

  }
}
