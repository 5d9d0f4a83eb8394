using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rotates toward the mouse every frame and keeps a list of objects currently inside its trigger
/// zone.
/// </summary>
public class ObjectScanner : MonoBehaviour
{
    private List<GameObject> inObjects;

    void Awake()
    {
        inObjects = new List<GameObject>();
    }
    private void Update()
    {
        //Posicion del raton
        Vector3 mousePos = Input.mousePosition;

        //La posicion de 0 en el mundo real-> a Z (objeto puede moverse entre ejes x u y)
        mousePos.z -= (transform.position.x - Camera.main.transform.position.x);

        //Posicion de 0 en pantalla
        var screenPos = Camera.main.WorldToScreenPoint(transform.position);
        //Posicion raton con respecto a 0 en pantalla
        mousePos.x -= screenPos.x;
        mousePos.y -= screenPos.y;

        //Rotacion en radianes a grados. Angulo entre raton y las 2 coordenadas del punto 0 del objeto.
        float angle = Mathf.Atan2(mousePos.y, mousePos.x) * Mathf.Rad2Deg;

        //Aplicamos rotacion directamente
        transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        // Guards against duplicates when several colliders on one object enter separately.
        if (!inObjects.Contains(collision.gameObject))
        {
            inObjects.Add(collision.gameObject);
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        inObjects.Remove(collision.gameObject);
    }

    void OnEnable()
    {
        // Entries from before a disable may be stale, since exits are not reported while disabled.
        inObjects.Clear();
    }

    public List<GameObject> GetObjectsInZone()
    {
        // Returns the live list itself, so callers see later changes and can alter it.
        return inObjects;
    }
}
