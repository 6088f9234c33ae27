/*
 * Helpers for tests that run Unity lifecycle methods by hand and build mob and player objects from
 * scripts. CallAwake, CallStart and CallUpdate all go through CallMethod, which finds a non-public
 * instance method by reflection and does nothing if none matches. AddMob parents a model and a
 * body trigger under the mob, then runs every Awake before any Start.
 */
using UnityEngine;
using System;
using System.Reflection;

public class BaseTest {
    protected void CallAwake(MonoBehaviour obj) {
        CallMethod(obj, "Awake");
    }

    protected void CallStart(MonoBehaviour obj) {
        CallMethod(obj, "Start");
    }

    protected void CallUpdate(MonoBehaviour obj) {
        CallMethod(obj, "Update");
    }

    protected void CallMethod(MonoBehaviour obj, string methodName) {
        Type t = obj.GetType();
        // Lookup order is the exact name, then the name with "Internal" appended, then both again
        // on the direct base type only; deeper ancestors are not searched.
        MethodInfo m = t.GetMethod(methodName, BindingFlags.NonPublic | BindingFlags.Instance);
        if (m == null) m = t.GetMethod(methodName + "Internal", BindingFlags.NonPublic | BindingFlags.Instance);
        if (m == null && t.BaseType != null) m = t.BaseType.GetMethod(methodName, BindingFlags.NonPublic | BindingFlags.Instance);
        if (m == null && t.BaseType != null) m = t.BaseType.GetMethod(methodName + "Internal", BindingFlags.NonPublic | BindingFlags.Instance);
        if (m != null) {
            try {
                m.Invoke(obj, null);
            } catch (TargetInvocationException e) {
                // Reflection wraps the script's own exception, so the inner one is kept and the
                // message names the method and object.
                throw new InvalidOperationException("Exception in " + methodName + "() method in script " + obj.name, e.InnerException);
            }
        }
    }

    protected Mob AddMob<T>(ScriptInstantiator scriptInstantiator) where T : Mob {
        T mob = scriptInstantiator.InstantiateScript<T>();
        ImportedModel importedModel = scriptInstantiator.InstantiateScript<ImportedModel>();
        importedModel.transform.parent = mob.transform; 

        BodyTrigger bodyTrigger = scriptInstantiator.InstantiateScript<BodyTrigger>();
        bodyTrigger.gameObject.AddComponent<Rigidbody>();
        bodyTrigger.gameObject.AddComponent<BoxCollider>();
        bodyTrigger.transform.parent = mob.transform;
        bodyTrigger.gameObject.layer = LayerMask.NameToLayer("BodyCollider");

        // Model and trigger wake before the mob, matching the Start order below.
        CallAwake(importedModel);
        CallAwake(bodyTrigger);
        CallAwake(mob);

        CallStart(importedModel);
        CallStart(bodyTrigger);
        CallStart(mob);

        return mob;
    }

    /// <summary>
    /// Unlike AddMob, this invokes no Awake or Start, and BodyTrigger is added to the player object
    /// itself rather than as a child.
    /// </summary>
    protected Player InstantiatePlayer(ScriptInstantiator scriptInstantiator, Map map) {
        Player player = scriptInstantiator.InstantiateScript<Player>();
        player.gameObject.AddComponent<Rigidbody>();
        player.gameObject.AddComponent<BodyTrigger>();
        // Set through the type, so it applies to every Entity, and it is set before the model is
        // created.
        Entity.Map = map;
        PlayerModel playerModel = scriptInstantiator.InstantiateScript<PlayerModel>();
        playerModel.transform.parent = player.transform;
        return player;
    }
}
