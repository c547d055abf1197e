/*
 * Runs a room-wide text chat over Photon RPCs on this object's photonView. Send and Message
 * broadcast through LobbyChatting, which every client, the sender included, appends to its own
 * history; LocalMessage appends without sending anything. RTC lets the photonView's owner
 * broadcast a setting-change notice as a string plus a kind number. UY then builds the notice text
 * on each receiving client in that client's chosen language. Every append adds a new line and
 * moves the vertical scrollbar to 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class LobbyChat : Photon.MonoBehaviour
{


       [SerializeField]
       private ScrollRect sv_chat;
       [SerializeField]
       private InputField if_chat;
       [SerializeField]
       private Text txt_chatHistory;

       /// <summary>
       /// Holds the last message built by Send; it is used only between building and sending.
       /// </summary>
       string s;
       public void Send()
       {
        // /clear empties only this client's history and sends nothing.
        if (if_chat.text == "/clear")
        {
            txt_chatHistory.text = string.Empty;
            return;
        }
              
              if (if_chat.text != string.Empty)
              {
                     // Every '<' is removed from the typed text before it is placed after the
                     // rich-text name prefix; the text in the input field is changed as well.
                     if_chat.text = if_chat.text.Replace("<", string.Empty);
                     // Players on the blue team get one prefix color, and everyone else gets the
                     // other.
                     if (PhotonNetwork.player.GetTeam()==PunTeams.Team.blue )
                        s = "<color=#ff33ff>" + PhotonNetwork.player.name + " : </color>" + if_chat.text;
                     else
                            s = "<color=#ffb833>" + PhotonNetwork.player.name + " : </color>" + if_chat.text;
                     // PhotonTargets.All includes the sender, so the sender's own line arrives
                     // through the RPC like everyone else's.
                     photonView.RPC("LobbyChatting", PhotonTargets.All, s);

              }
       }

       public void LocalMessage(string a)
       {
              txt_chatHistory.text += "\n" + a;
              // Value 0 on a vertical scrollbar is the bottom, so the view jumps to the newest
              // line.
              sv_chat.verticalScrollbar.value = 0;
       }

       public void Message(string a)
       {
              // Unlike Send, the text goes out as given, with no name prefix and no '<' removal.
              photonView.RPC("LobbyChatting", PhotonTargets.All, a);
       }

        [PunRPC]
        void LobbyChatting(string c)
        {
               txt_chatHistory.text += "\n" + c;
               sv_chat.verticalScrollbar.value = 0;
        }


    public void RTC(string c, int num)
    {
        // Only the owner of the photonView sends; on any other client the call does nothing.
        if (photonView.isMine)
        photonView.RPC("UY", PhotonTargets.All, c, num);
    }
    [PunRPC]
    void UY(string c, int num)
    {
        // Each receiver reads its own language setting, so one RPC can show different text on
        // different clients. The known codes are EN, ES, FR, PR, DU and IT; each test is separate,
        // so at most one matches.
        string Language = PlayerPrefs.GetString("SLanguageL");
        string s1 = string.Empty;
        
        // num picks the notice: 0 ball, 1 ball weight, 2 arena, 3 match time with minutes added, 4
        // password with c in quotes, 5 password removed with c unused, 6 max players. For num 2, c
        // "Desert" and EN, the line reads Arena Changed To Desert.
        if (num == 0)
        {
            if (Language == "EN") { s1 = "<color=#33ff33>Ball Changed To " + c + "</color>"; }
            if (Language == "ES") { s1 = "<color=#33ff33>Bola cambiada a " + c + "</color>"; }
            if (Language == "FR") { s1 = "<color=#33ff33>Ballon changé en " + c + "</color>"; }
            if (Language == "PR") { s1 = "<color=#33ff33>bola mudou para " + c + "</color>"; }
            if (Language == "DU") { s1 = "<color=#33ff33>bal veranderd naar " + c + "</color>"; }
            if (Language == "IT") { s1 = "<color=#33ff33>palla cambiata in" + c + "</color>"; }

        }
        else if (num == 1)
        {
            if (Language == "EN") { s1 = "<color=#33ff33>Ball Weight Changed To " + c + "</color>"; }
            if (Language == "ES") { s1 = "<color=#33ff33>Peso de la bola cambiado a " + c + "</color>"; }
            if (Language == "FR") { s1 = "<color=#33ff33>poids de la balle a été modifié " + c + "</color>"; }
            if (Language == "PR") { s1 = "<color=#33ff33>peso da bola mudou para " + c + "</color>"; }
            if (Language == "DU") { s1 = "<color=#33ff33>Balgewicht veranderd naar " + c + "</color>"; }
            if (Language == "IT") { s1 = "<color=#33ff33>Peso della palla cambiato a " + c + "</color>"; }
        }
        else if (num == 2)
        {
            if (Language == "EN") { s1 = "<color=#33ff33>Arena Changed To " + c + "</color>"; }
            if (Language == "ES") { s1 = "<color=#33ff33>Arena cambiada a " + c + "</color>"; }
            if (Language == "FR") { s1 = "<color=#33ff33>Arena changé en " + c + "</color>"; }
            if (Language == "PR") { s1 = "<color=#33ff33>Arena mudou para " + c + "</color>"; }
            if (Language == "DU") { s1 = "<color=#33ff33>Arena veranderd naar " + c + "</color>"; }
            if (Language == "IT") { s1 = "<color=#33ff33>Arena cambiato in " + c + "</color>"; }
        }
        else if (num == 3)
        {
            if (Language == "EN") { s1 = "<color=#33ff33>Match Time Changed To " + c + " Minutes</color>"; }
            if (Language == "ES") { s1 = "<color=#33ff33>hora del partido cambió a " + c + " Minutos</color>"; }
            if (Language == "FR") { s1 = "<color=#33ff33>L'heure du match a été modifiée " + c + " Minutes</color>"; }
            if (Language == "PR") { s1 = "<color=#33ff33>Tempo de jogo alterado para " + c + " Minutos</color>"; }
            if (Language == "DU") { s1 = "<color=#33ff33>Match Time Changed To" + c + " Notulen</color>"; }
            if (Language == "IT") { s1 = "<color=#33ff33>Tempo di corrispondenza modificato a " + c + " minuti</color>"; }
        }
        else if (num == 4)
        {
            if (Language == "EN") { s1 = "<color=#33ff33>Room Password Changed To '" + c + "'</color>"; }
            if (Language == "ES") { s1 = "<color=#33ff33>contraseña de la habitación se cambió a '" + c + "'</color>"; }
            if (Language == "FR") { s1 = "<color=#33ff33>Room Password Changed To '" + c + "'</color>"; }
            if (Language == "PR") { s1 = "<color=#33ff33>Senha do quarto alterada para '" + c + "'</color>"; }
            if (Language == "DU") { s1 = "<color=#33ff33>Kamerwachtwoord gewijzigd in '" + c + "'</color>"; }
            if (Language == "IT") { s1 = "<color=#33ff33>room password has changed to '" + c + "'</color>"; }
        } else if (num == 5)
        {
            if (Language == "EN") { s1 = "<color=#33ff33>Room Password Remove</color>"; }
            if (Language == "ES") { s1 = "<color=#33ff33>Contraseña de la sala Eliminar</color>"; }
            if (Language == "FR") { s1 = "<color=#33ff33>Mot de passe chambre Supprimer</color>"; }
            if (Language == "PR") { s1 = "<color=#33ff33>Senha do quarto Remover</color>"; }
            if (Language == "DU") { s1 = "<color=#33ff33>Kamer wachtwoord verwijderen</color>"; }
            if (Language == "IT") { s1 = "<color=#33ff33>password della camera Rimuovi</color>"; }
        }
        else if (num == 6)
        {
            if (Language == "EN") { s1 = "<color=#33ff33>MaxPlayers Changed To " + c + "</color>"; }
            if (Language == "ES") { s1 = "<color=#33ff33>MaxPlayers cambiado a " + c + "</color>"; }
            if (Language == "FR") { s1 = "<color=#33ff33>MaxPlayers cambió a " + c + "</color>"; }
            if (Language == "PR") { s1 = "<color=#33ff33>MaxPlayers mudou para " + c + "</color>"; }
            if (Language == "DU") { s1 = "<color=#33ff33>MaxPlayers gewijzigd in " + c + "</color>"; }
            if (Language == "IT") { s1 = "<color=#33ff33>MaxPlayers cambiato a " + c + "</color>"; }
        }

        // An unknown language or a num outside 0 to 6 leaves s1 empty, and an empty line is still
        // appended.
        txt_chatHistory.text += "\n" + s1;
        sv_chat.verticalScrollbar.value = 0;
    }
}
